/*
 * Turns raw event data into display text and fills in element names from configuration. One shared
 * instance is reached through Instance, and SetConfig hands it name maps and text tables.
 * Serialize then builds a nine-column row for an event, using the configured display name and
 * message template for its element type and incidence or falling back to built-in names.
 * ProcessEvents and ProcessEvent walk a container and replace ElementName with the configured name
 * for PMU, PMU device, PDC and channel events; other element types are left unchanged.
 */
using System;
using System.Collections.Generic;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    public class EventMessageProcessor
    {
        /// <summary>
        /// Created on the first read of Instance and then reused. The private parameterless
        /// constructor keeps other code from making its own plain instance.
        /// </summary>
        static private EventMessageProcessor _instance = null;
        static public EventMessageProcessor Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new EventMessageProcessor();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Id-to-name maps. They start empty, so before SetConfig the handlers below find no names
        /// and leave ElementName as it is.
        /// </summary>
        private Dictionary<Int64, string> _channelNames = new Dictionary<Int64, string>();
        private Dictionary<Int64, string> _pmuDeviceNames = new Dictionary<Int64, string>();
        private Dictionary<Int64, string> _pmuNames = new Dictionary<Int64, string>();
        private Dictionary<Int64, string> _isdNames = new Dictionary<Int64, string>();

        /// <summary>
        /// Keyed by element type and incidence. Each entry must hold at least two strings, the
        /// incidence display text and a message template, because Serialize reads val[0] and
        /// val[1].
        /// </summary>
        private IDoubleKeyDictionary<eEventElement, eEventIncidence, string[]>_eventDict = 
            new DoubleKeyDictionary<eEventElement, eEventIncidence, string[]>();
        /// <summary>
        /// When this is empty, Transition falls back to built-in English names.
        /// </summary>
        private Dictionary<eEventTransition, string> _eventTransition = new Dictionary<eEventTransition, string>();

        private EventMessageProcessor()
        {
        }

        /// <summary>
        /// Stores the caller's dictionaries by reference rather than copying them, so later changes
        /// the caller makes are seen here.
        /// </summary>
        public void SetConfig(Dictionary<Int64, string> channelNames, 
                                Dictionary<Int64, string> pmuDeviceNames,
                                Dictionary<Int64, string> pmuNames,
                                Dictionary<Int64, string> isdNames,
                                IDoubleKeyDictionary<eEventElement, eEventIncidence, string[]>eventDict, 
                                Dictionary<eEventTransition, string> eventTransition)
        {
            _channelNames = channelNames;
            _pmuDeviceNames = pmuDeviceNames;
            _pmuNames = pmuNames;
            _isdNames = isdNames;
            _eventDict = eventDict;
            _eventTransition = eventTransition;
        }

        /// <summary>
        /// Leaves obj untouched when data is null. Otherwise it replaces obj with a new array
        /// holding the time twice, the element id as text, the element name, element type text,
        /// incidence text, transition text, computer name and the expanded message.
        /// </summary>
        public void Serialize(IxEventData data, ref object[] obj)
        {
            if (data != null)
            {
                string[] val;
                try
                {
                    // A missing pair falls back to the built-in incidence name with an empty
                    // template. In that case ElementMessage returns the plain message text when it
                    // holds no '~'.
                    val = _eventDict[data.ElementType, data.Incidence];
                }
                catch (KeyNotFoundException)
                {
                    val = new string[] {Incidence(data.Incidence), ""};
                }

				obj = new object[] { data.Time, data.Time, data.ElementId.ToString(), data.ElementName, ElementType(data.ElementType), val[0], Transition(data.Transition), data.ComputerName, ElementMessage(val[1], data.Message) };
            }
        }

        /// <summary>
        /// Without a configured table, only Appearing and Disappearing get names and anything else
        /// reads Error. With a table, the configured text is used, and a missing key throws
        /// KeyNotFoundException from the dictionary indexer.
        /// </summary>
        public string Transition(eEventTransition transition)
        {
            if (_eventTransition.Count == 0)
            {
                switch (transition)
                {
                    case eEventTransition.Appearing:
                        return "Appearing";
                    case eEventTransition.Disappearing:
                        return "Disappearing";
                    default:
                        return "Error";
                }
            }
            else
            {
                return _eventTransition[transition];
            }
        }

        /// <summary>
        /// Fixed English names used when no configured entry exists. Most equal the enum name
        /// without its leading e, but eStopComm reads StopComponent and eArch reads Archive.
        /// Unknown values read Error.
        /// </summary>
        public string Incidence(eEventIncidence incidence)
        {
            switch (incidence)
            {
                case eEventIncidence.eNormal:
					{
						return "Normal";
					}
					case eEventIncidence.eFailure:
					{
						return "Failure";
					}
					case eEventIncidence.eLicenseError:
					{
						return "LicenseError";
					}
					case eEventIncidence.eStopComm:
					{
						return "StopComponent";
					}
					case eEventIncidence.eCommStopped:
					{
						return "CommStopped";
					}
					case eEventIncidence.eConfigError:
					{
						return "ConfigError";
					}
					case eEventIncidence.eRestart:
					{
						return "Restart";
					}
					case eEventIncidence.ePDP:
					{
						return "PDP";
					}
					case eEventIncidence.ePDPLimitHigh1Violated:
					{
						return "PDPLimitHigh1Violated";
					}
					case eEventIncidence.ePDPLimitLow1Violated:
					{
						return "PDPLimitLow1Violated";
					}
					case eEventIncidence.ePDPLimitHigh2Violated:
					{
						return "PDPLimitHigh2Violated";
					}
					case eEventIncidence.ePDPLimitLow2Violated:
					{
						return "PDPLimitLow2Violated";
					}
					case eEventIncidence.ePDPLimitHigh3Violated:
					{
						return "PDPLimitHigh3Violated";
					}
					case eEventIncidence.ePDPLimitLow3Violated:
					{
						return "PDPLimitLow3Violated";
					}
					case eEventIncidence.ePDPOutOfService:
					{
						return "PDPOutOfService";
					}
					case eEventIncidence.eProt:
					{
						return "Prot";
					}
					case eEventIncidence.eProtCommFail:
					{
						return "ProtCommFail";
					}
					case eEventIncidence.eProtTimeStampErr:
					{
						return "ProtTimeStampErr";
					}
					case eEventIncidence.eProtSyncFail:
					{
						return "ProtSyncFail";
					}
					case eEventIncidence.eProtTimeout:
					{
						return "ProtTimeout";
					}
					case eEventIncidence.ePmuNoSync:
					{
						return "PmuNoSync";
					}
					case eEventIncidence.ePmuErr:
					{
						return "PmuErr";
					}
					case eEventIncidence.ePmuDataInvalid:
					{
						return "PmuDataInvalid";
					}
					case eEventIncidence.eArch:
					{
						return "Archive";
					}
					case eEventIncidence.eArchCreateRingFolderFailed:
					{
						return "ArchCreateRingFolderFailed";
					}
					case eEventIncidence.eArchCreatePermFolderFailed:
					{
						return "ArchCreatePermFolderFailed";
					}
					case eEventIncidence.eArchCreateNewArchiveFailed:
					{
						return "ArchCreateNewArchiveFailed";
					}
					case eEventIncidence.eArchBadConfigured:
					{
						return "ArchBadConfigured";
					}
					case eEventIncidence.eArchCannotAccessRing:
					{
						return "ArchCannotAccessRing";
					}
					case eEventIncidence.eArchCannotAccessPerm:
					{
						return "ArchCannotAccessPerm";
					}
					case eEventIncidence.eArchBadPermArchList:
					{
						return "ArchBadPermArchList";
					}
					case eEventIncidence.eArchNoMappingFound:
					{
						return "ArchNoMappingFound";
					}
					case eEventIncidence.eArchCannotWriteMapping:
					{
						return "ArchCannotWriteMapping";
					}
					case eEventIncidence.eArchCannotPrepareRing:
					{
						return "ArchCannotPrepareRing";
					}
					case eEventIncidence.eArchCannotStartThreadArchiving:
					{
						return "ArchCannotStartThreadArchiving";
					}
					case eEventIncidence.eArchCannotStartThreadCheckHDD:
					{
						return "ArchCannotStartThreadCheckHDD";
					}
					case eEventIncidence.eArchDiskFullRing:
					{
						return "ArchDiskFullRing";
					}
					case eEventIncidence.eArchDiskFullPerm:
					{
						return "ArchDiskFullPerm";
					}
					case eEventIncidence.eArchDiskNearlyFullRing:
					{
						return "ArchDiskNearlyFullRing";
					}
					case eEventIncidence.eArchDiskNearlyFullPerm:
					{
						return "ArchDiskNearlyFullPerm";
					}
					case eEventIncidence.eArchNoInfoAboutHDD:
					{
						return "ArchNoInfoAboutHDD";
					}
					case eEventIncidence.eISD:
					{
						return "ISD";
					}
					case eEventIncidence.eISDStopOnError:
					{
						return "ISDStopOnError";
					}
					case eEventIncidence.eISDError:
					{
						return "ISDError";
					}
					case eEventIncidence.eISDActualNetworkSplit:
					{
						return "ISDActualNetworkSplit";
					}
					case eEventIncidence.eISDPotentialNetworkSplit:
					{
						return "ISDPotentialNetworkSplit";
					}
					case eEventIncidence.eISDPotentialNetworkSubsplit:
					{
						return "ISDPotentialNetworkSubsplit";
					}
					case eEventIncidence.eISDPotentialNetworkTransition:
					{
						return "ISDPotentialNetworkTransition";
					}
					case eEventIncidence.ePSR:
					{
						return "PSR";
					}
					case eEventIncidence.ePSRStopOnError:
					{
						return "PSRStopOnError";
					}
					case eEventIncidence.ePSRError:
					{
						return "PSRError";
					}
					case eEventIncidence.ePSRActualPowerSwing:
					{
						return "PSRActualPowerSwing";
					}
					case eEventIncidence.ePSRPotentialPowerSwing:
					{
						return "PSRPotentialPowerSwing";
					}
					case eEventIncidence.eEngineer:
					{
						return "Engineer";
					}
					case eEventIncidence.eUI:
					{
						return "UI";
					}
					case eEventIncidence.eConfig:
					{
						return "Config";
					}
					case eEventIncidence.eConfigChanged:
					{
						return "ConfigChanged";
					}
					case eEventIncidence.ePDC:
					{
						return "PDC";
					}
					case eEventIncidence.eOPCDA:
					{
						return "OPCDA";
					}
					case eEventIncidence.eICCP:
					{
						return "ICCP";
					}
				default:
					{
						return "Error";
					}
			}
		}

		/// <summary>
		/// Display names for element types, several written out in words rather than copied from
		/// the enum; for example, eISD gives Island Detection and eNoElem gives No Element. Unknown
		/// values give Error.
		/// </summary>
		public string ElementType(eEventElement element)
		{
			switch (element)
			{
				case eEventElement.eNoElem:
					{
						return "No Element";
					}
				case eEventElement.ePDP:
					{
						return "PDP";
					}
				case eEventElement.eISD:
					{
						return "Island Detection";
					}
				case eEventElement.ePSR:
					{
						return "Power Swing Recognition";
					}
				case eEventElement.eICCP:
					{
						return "ICCP";
					}
				case eEventElement.eOPC:
					{
						return "OPC";
					}
				case eEventElement.ePMU:
					{
						return "PMU";
					}
				case eEventElement.ePMUdevice:
					{
						return "PMU Device";
					}
				case eEventElement.ePDC:
					{
						return "PDC";
					}
				case eEventElement.eChannel:
					{
						return "Channel";
					}
				case eEventElement.eArchive:
					{
						return "Archive";
					}
				case eEventElement.eConfig:
					{
						return "Config";
					}
				case eEventElement.eSiguardUI:
					{
						return "Siguard UI";
					}
				case eEventElement.eTestClient:
					{
						return "TestClient";
					}
				default:
					{
						return "Error";
					}
			}
		}

        /// <summary>
        /// Fills the template from the event's message data. Data of the form 'a|b~x|y' is split at
        /// the tilde into placeholders and values, and each placeholder in the template is replaced
        /// by the value at the same index. For example, template 'Limit %1 at %2' with data
        /// '%1|%2~High|5' gives 'Limit High at 5'.
        /// </summary>
        private string ElementMessage(string addition, string additionData)
        {
            string[] addationDataAdddtion = additionData.Split(new char[] {'~'});

            // Only data with exactly one '~' counts as a value list; data with none or several
            // goes to the branch below.
            if (addationDataAdddtion.Length == 2)
            {
                string[] addtionFormat = addationDataAdddtion[0].Split(new char[] { '|' });
                string[] addationTypes = addationDataAdddtion[1].Split(new char[] {'|'});

                if (addtionFormat.Length == addationTypes.Length)
                {
                    for (int i = 0; i < addtionFormat.Length; i++)
                    {
                        // Replacements run in order over the already changed text, so a value that
                        // contains a later placeholder is itself replaced.
                        addition = addition.Replace(addtionFormat[i], addationTypes[i]);
                    }
                }
                else
                {
                    // When the counts differ, no partial substitution is made; the whole result
                    // becomes an error text quoting both inputs.
                    addition = String.Format("Invalid message format! Number of types and values do not match. Addition: {0}, Data: {1}", addition, additionData);
                }
            }
            else if (!String.IsNullOrEmpty(additionData))
            {
                // Without a value list, plain data is shown as it is when there is no template and
                // reported as a format error when both exist. Empty data keeps the template
                // unchanged.
                if (String.IsNullOrEmpty(addition))
                {
                    addition = additionData;
                }
                else
                {
                    addition = String.Format("Invalid message format! Addition: {0}, Data: {1}", addition, additionData);
                }
            }

            return addition;
        }

        public EventMessageProcessor(List<ChannelInfo> ChannelInfos)
        {

        }

        /// <summary>
        /// Expects a non-null container and runs ProcessEvent on every event under every key,
        /// changing the event objects in place.
        /// </summary>
        public void ProcessEvents(IxEventDataContainer container)
        {
            foreach (KeyValuePair<Int64, List<IxEventData>> kvp in container.Events())
            {
                foreach (IxEventData data in kvp.Value)
                {
                    ProcessEvent(data);
                }
            }
        }

        /// <summary>
        /// Dispatches on element type. ePDC goes to the PMU device handler, so PDC ids are looked
        /// up in the PMU device name map.
        /// </summary>
        public void ProcessEvent(IxEventData data)
        {
            switch (data.ElementType)
            {
                case eEventElement.eNoElem:
                    processNoElementEvent(data);
                    break;
                case eEventElement.ePDP:
                    processPDPEvent(data);
                    break;
                case eEventElement.eISD:
                    processIsdEvent(data);
                    break;
                case eEventElement.ePSR:
                    processPsrEvent(data);
                    break;
                case eEventElement.eICCP:
                    processIccpEvent(data);
                    break;
                case eEventElement.eOPC:
                    processOpcEvent(data);
                    break;
                case eEventElement.ePMU:
                    processPmuEvent(data);
                    break;
                case eEventElement.ePMUdevice:
                    processPmuDeviceEvent(data);
                    break;
                case eEventElement.eChannel:
                    processChannelEvent(data);
                    break;
                case eEventElement.eArchive:
                    processArchiveEvent(data);
                    break;
                case eEventElement.eConfig:
                    processConfigEvent(data);
                    break;
                case eEventElement.eSiguardUI:
                    processSiguardUIEvent(data);
                    break;
                case eEventElement.eTestClient:
                    processTestClientEvent(data);
                    break;
                case eEventElement.ePDC:
                    processPmuDeviceEvent(data);
                    break;
                default:
                    String.Format("Exception occurs during access of ProcessEvent.\nElementType undefined!\n", data.ElementType);
                    break;
            }
        }

        /// <summary>
        /// Element types without a name map are left unchanged.
        /// </summary>
        private void processNoElementEvent(IxEventData data)
        {
            return;
        }

        private void processPDPEvent(IxEventData data)
        {
            return;
        }

        private void processIsdEvent(IxEventData data)
        {
            return;
        }

        private void processPsrEvent(IxEventData data)
        {
            return;
        }

        private void processIccpEvent(IxEventData data)
        {
            return;
        }

        private void processOpcEvent(IxEventData data)
        {
            return;
        }

        /// <summary>
        /// Replaces ElementName with the configured PMU name when the id is known; an unknown id
        /// keeps the name as received. Checking ContainsKey first avoids the KeyNotFoundException
        /// the indexer would throw.
        /// </summary>
        private void processPmuEvent(IxEventData data)
        {
            if (_pmuNames.ContainsKey(data.ElementId))
            {
                data.ElementName = _pmuNames[data.ElementId];

            }
            else
            {
                String.Format("Exception occurs during access of PDP configuration file.\nEntry for PMU ID {0} missing!\n", data.ElementId);
            }

            data.Message = data.Message;
        }

        /// <summary>
        /// Same lookup against the PMU device map, used for both PMU device and PDC events.
        /// </summary>
        private void processPmuDeviceEvent(IxEventData data)
        {
            if (_pmuDeviceNames.ContainsKey(data.ElementId))
            {
                data.ElementName = _pmuDeviceNames[data.ElementId];
            }
            else
            {
                String.Format("Exception occurs during access of PDP configuration file.\nEntry for PMUDevice/PDC ID {0} missing!\n", data.ElementId);
            }
        }

        /// <summary>
        /// Same lookup against the channel map.
        /// </summary>
        private void processChannelEvent(IxEventData data)
        {
            if (_channelNames.ContainsKey(data.ElementId))
            {
                data.ElementName = _channelNames[data.ElementId];
            }
            else
            {
                String.Format("Exception occurs during access of PDP configuration file.\nEntry for Measurement ID {0} missing!\n", data.ElementId);
            }
        }

        private void processArchiveEvent(IxEventData data)
        {
            return;
        }

        private void processConfigEvent(IxEventData data)
        {
            return;
        }

        private void processSiguardUIEvent(IxEventData data)
        {
            return;
        }

        private void processTestClientEvent(IxEventData data)
        {
            return;
        }
    }
}
