/*
 * Presenter for a detail view that edits the project's data distribution setup: PDC servers, the
 * PMU servers under each, and each PMU's measurement channels. Tree-node strings from the view
 * begin with a level prefix (RSG, PDC or PMU) that picks both the action and which IDs the
 * application service pulls out of the string. Edits find a PDC by its internal ID and then index
 * into its PMU and channel lists. The add, delete, move and edit methods show the wait cursor and
 * then save with the data distribution update type. The shared donotlistentotextchange flag is
 * raised while UpdateAfterTVSelect fills the view, so the text-changed path ignores those
 * programmatic updates.
 */
using System;

using System.Net;
using Microsoft.Practices.CompositeUI;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;

namespace Siemens.Energy.Siguard.Engineer.DataDistributionModule
{
    public class DataDistributionDetailPresenter : Presenter<IDataDistributionDetail>
    {

        private IProjectService _projectService = null;
        private IApplicationService _applicationService = null;
        /// <summary>
        /// Guard flag read at the start of every UpdateAfterTextChanged overload. While it is true
        /// they return false without touching the configuration. UpdateAfterTVSelect sets it on
        /// entry and clears it on each of its return paths.
        /// </summary>
        public bool donotlistentotextchange { get; set; }

        public override void OnViewReady()
        {
            base.OnViewReady();
        }

        /// <summary>
        /// Closing is handed to the base presenter's CloseView.
        /// </summary>
        public override void OnCloseView()
        {
            base.CloseView();
        }

        /// <summary>
        /// Adds an element below the selected tree node. An RSG node gets a new PDC server. A PDC
        /// or PMU node gets a new PMU server under the PDC whose internal ID is parsed from the
        /// node text. The result is true only when the configuration reported a change and was
        /// saved.
        /// </summary>
        public bool New(string what)
        {
            what = what.Trim();
            IConfigData d = this.ProjectService.ApplicationConfigData;
            bool changed = false;
            // IndexOf(...) == 0 is a prefix test, so only the start of the trimmed node text
            // decides the branch.
            if (what.IndexOf(Common.Library.DD_LEVEL.RSG.ToString()) == 0)
            {
                if (d.NewPDCServer() == true)
                {
                    base.View.SetWaitCursor();
                    d.SaveChanges(eProjectUpdateType.eDataDistribution);
                    changed = true;
                }
            }
            else if (what.IndexOf(Siemens.Energy.Siguard.Engineer.Common.Library.DD_LEVEL.PMU.ToString()) == 0 || what.IndexOf(Siemens.Energy.Siguard.Engineer.Common.Library.DD_LEVEL.PDC.ToString()) == 0)
            {
                // Cuts off the first three characters and the last one. PMU and PDC are both three
                // letters long, so this works for either prefix. For "PMU abcde" (length 9) it
                // gives Substring(3, 5) = " abcd". The internal PDC ID is then parsed from the
                // shortened text.
                what = what.Substring(Siemens.Energy.Siguard.Engineer.Common.Library.DD_LEVEL.PMU.ToString().Length, what.Length - Siemens.Energy.Siguard.Engineer.Common.Library.DD_LEVEL.PMU.ToString().Length - 1);
                int internalPDCServerID = ExtractinternalPDCServerID(what);
                if (d.NewPMUServer(internalPDCServerID) == true)
                {
                    base.View.SetWaitCursor();
                    // The wait cursor is set before SaveChanges so that it is visible while the
                    // project is being written.
                    d.SaveChanges(eProjectUpdateType.eDataDistribution);
                    changed = true;
                }
            }
            // False means the configuration refused the change and nothing was saved.
            return changed;
        }

        /// <summary>
        /// Copies the selected element. PDC and RSG nodes duplicate a whole PDC server, using the
        /// ID parsed from the untrimmed node text. A PMU node duplicates a single PMU server,
        /// identified by its PDC's internal ID and its position in that PDC's list.
        /// </summary>
        public bool Duplicate(string what)
        {
            what = what.Trim();
            IConfigData d = this.ProjectService.ApplicationConfigData;
            bool changed = false;
            if (what.IndexOf(Siemens.Energy.Siguard.Engineer.Common.Library.DD_LEVEL.PDC.ToString()) == 0 || what.IndexOf(Siemens.Energy.Siguard.Engineer.Common.Library.DD_LEVEL.RSG.ToString()) == 0)
            {
                int internalPDCServerID = ExtractinternalPDCServerID(what);
                if (d.DuplicatePDCServer(internalPDCServerID) == true)
                {
                    base.View.SetWaitCursor();
                    d.SaveChanges(eProjectUpdateType.eDataDistribution);
                    changed = true;
                }
            }
            else if (what.IndexOf(Siemens.Energy.Siguard.Engineer.Common.Library.DD_LEVEL.PMU.ToString()) == 0)
            {
                // Removes the prefix and the final character, as in New, before both the PDC ID
                // and the PMU index are parsed from the rest.
                what = what.Substring(Siemens.Energy.Siguard.Engineer.Common.Library.DD_LEVEL.PMU.ToString().Length, what.Length - Siemens.Energy.Siguard.Engineer.Common.Library.DD_LEVEL.PMU.ToString().Length - 1);
                int internalPDCServerID = ExtractinternalPDCServerID(what);
                int pmu_position = ExtractIndex4PMUServer(what);
                if (d.DuplicatePMUServer(internalPDCServerID, pmu_position) == true)
                {
                    base.View.SetWaitCursor();
                    d.SaveChanges(eProjectUpdateType.eDataDistribution);
                    changed = true;
                }
            }
            return changed;
        }

        /// <summary>
        /// Same prefix dispatch as Duplicate, but it calls DeletePDCServer or DeletePMUServer.
        /// Saving happens only when the configuration reports that something was deleted.
        /// </summary>
        public bool Delete(string what)
        {
            what = what.Trim();
            IConfigData d = this.ProjectService.ApplicationConfigData;
            bool changed = false;
            if (what.IndexOf(Siemens.Energy.Siguard.Engineer.Common.Library.DD_LEVEL.PDC.ToString()) == 0 || what.IndexOf(Siemens.Energy.Siguard.Engineer.Common.Library.DD_LEVEL.RSG.ToString()) == 0)
            {
                if (d.DeletePDCServer(ExtractinternalPDCServerID(what)) == true)
                {
                    base.View.SetWaitCursor();
                    d.SaveChanges(eProjectUpdateType.eDataDistribution);
                    changed = true;
                }
            }
            else if (what.IndexOf(Siemens.Energy.Siguard.Engineer.Common.Library.DD_LEVEL.PMU.ToString()) == 0)
            {
                what = what.Substring(Siemens.Energy.Siguard.Engineer.Common.Library.DD_LEVEL.PMU.ToString().Length, what.Length - Siemens.Energy.Siguard.Engineer.Common.Library.DD_LEVEL.PMU.ToString().Length - 1);
                int internalPDCServerID = ExtractinternalPDCServerID(what);
                int pmu_position = ExtractIndex4PMUServer(what);
                if (d.DeletePMUServer(internalPDCServerID, pmu_position) == true)
                {
                    base.View.SetWaitCursor();
                    d.SaveChanges(eProjectUpdateType.eDataDistribution);
                    changed = true;
                }
            }
            return changed;


        }

        /// <summary>
        /// Thin wrapper. The format of the node text is known only to the injected application
        /// service, so every ID parse in this class goes through it.
        /// </summary>
        int ExtractinternalPDCServerID(string s)
        {
            return this.ApplicationService.ExtractinternalPDCServerID(s);
        }

        /// <summary>
        /// Returns the PMU's position within its PDC's PMU list, as read by the application service
        /// from the node text.
        /// </summary>
        int ExtractIndex4PMUServer(string s)
        {
            return this.ApplicationService.ExtractIndex4PMUServer(s);
        }

        /// <summary>
        /// Looks up a display name for a reference ID. Measurements are searched first, then
        /// calculations, and the first ID match wins. An unmatched ID gives an empty string. Any
        /// exception is shown to the user, and the method then returns null, so callers must handle
        /// both results.
        /// </summary>
        public string GetNameOfMeasurement(long measurementid)
        {
            IConfigData ConfigData = _projectService.ApplicationConfigData;
            int i = -1;
            try
            {
                foreach (Common.Interfaces.Measurement m in ConfigData.Measurements)
                {
                    i++;
                    // The counter stops the scan once more than NoMeasurements entries have been
                    // visited, even if the list is longer.
                    if (i > ConfigData.NoMeasurements)
                        break;
                    if (m.ID == measurementid)
                    {
                        return m.Name;
                    }
                }
                i = -1;
                foreach (Common.Interfaces.Calculation m in ConfigData.Calculations)
                {
                    i++;
                    if (i > ConfigData.NoCalculations)
                        break;
                    if (m.ID == measurementid)
                    {
                        return m.Name;
                    }
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                Common.Library.ErrorInfoHandler.Show(ex.Message.ToString() + ex.StackTrace.ToString(), "GetNameOfMeasurement");
                return null;
            }
        }

        /// <summary>
        /// Adds a measurement channel to the PMU at position PMUinarray in the PDC whose internal
        /// ID, as a string, equals InternalPDCServerID. It returns whatever NewMC gives back, or -1
        /// when no PDC matches. It does not save; that is left to the caller.
        /// </summary>
        public int CreateNewMC(string InternalPDCServerID, string PMUinarray)
        {
            IConfigData ConfigData = _projectService.ApplicationConfigData;
            int i = -1;
            foreach (PDCServer d in ConfigData.PDCServers)
            {
                i++;
                if (i > ConfigData.NoPDCServers)
                    break;
                // Convert.ToInt32 throws FormatException on a non-numeric PMUinarray and returns 0
                // for null.
                if (d.internalPDCServerID.ToString() == InternalPDCServerID)
                    return ConfigData.NewMC(Convert.ToInt32(d.internalPDCServerID), Convert.ToInt32(PMUinarray));
            }
            return -1;
        }

        // UPDATE DATA
        #region UPDATE



        public bool UpdateAfterTextChanged(DDTypeOfInfo etype, string internalPDCServerID, string PMUinarray, string value, int mcid)
        {
            // First overload: channel-level edits, meaning name, type and substitute values of
            // channel mcid. Once the PDC is found it returns true whether or not anything changed.
            // It returns false when guarded or when the PDC is missing.
            if (donotlistentotextchange)  // do not do it when text changes
                return false;
            IConfigData ConfigData = _projectService.ApplicationConfigData;
            int pdc_position = -1;  // position of the PDC in the array
            int pmu_position = -1;  // position of the PMU in the array
            bool found_pdc = false;
            int i_pdc = -1;
            // pdc_position counts loop steps, so on a match it holds that PDC's index in
            // PDCServers. The same index is used to reach the server in the switch below.
            foreach (PDCServer d in ConfigData.PDCServers)
            {
                pdc_position++;
                i_pdc++;
                if (i_pdc > ConfigData.NoPDCServers)
                    break;

                if (d.internalPDCServerID.ToString() == internalPDCServerID)
                {
                    found_pdc = true;
                    break;
                }
            }
            if (!found_pdc)
                return false;
            // convert PMUinarray to a real integer, it a pure number, just PMU
            if (!string.IsNullOrEmpty(PMUinarray))
                int.TryParse(PMUinarray, out pmu_position);

            // An empty PMUinarray leaves pmu_position at -1. A non-numeric one makes int.TryParse
            // write 0, which selects the first PMU.
            bool changed = false;
            double tmp = 0.0;
            switch (etype)
            {
                case DDTypeOfInfo.NAME:
                    // Each case compares first and writes only on a difference, so retyping the
                    // same text causes no save.
                    if (ConfigData.PDCServers[pdc_position].PMUServers[pmu_position].PMUServerMCs[mcid].ChannelName != value)
                    {
                        ConfigData.PDCServers[pdc_position].PMUServers[pmu_position].PMUServerMCs[mcid].ChannelName = value;
                        changed = true;
                    }
                    break;
                case DDTypeOfInfo.TYPE:
                    if (ConfigData.PDCServers[pdc_position].PMUServers[pmu_position].PMUServerMCs[mcid].channelType.ToString() != value)
                    {
                        // Enum.Parse needs value to be an exact ChannelType name and throws
                        // ArgumentException otherwise.
                        Common.Interfaces.ChannelType t = (Common.Interfaces.ChannelType)Enum.Parse(typeof(Common.Interfaces.ChannelType), value);
                        changed = true;
                        ConfigData.PDCServers[pdc_position].PMUServers[pmu_position].PMUServerMCs[mcid].channelType = t;
                    }
                    break;
                case DDTypeOfInfo.VSUBSTANG:
                    // double.TryParse uses the current culture and writes 0 on failure, so text
                    // that is empty or does not parse counts as 0 in the comparisons below.
                    double.TryParse(value, out tmp);
                    // Clearing the text switches the angle substitute off but keeps the stored
                    // angle. For "" with IsUsed true, only the flag changes.
                    if (string.IsNullOrEmpty(value) && ConfigData.PDCServers[pdc_position].PMUServers[pmu_position].PMUServerMCs[mcid].ValueSubstAngleIsUsed)
                    {
                        ConfigData.PDCServers[pdc_position].PMUServers[pmu_position].PMUServerMCs[mcid].ValueSubstAngleIsUsed = false;
                        changed = true;
                    }
                    else if (ConfigData.PDCServers[pdc_position].PMUServers[pmu_position].PMUServerMCs[mcid].ValueSubstAngle != tmp || (!ConfigData.PDCServers[pdc_position].PMUServers[pmu_position].PMUServerMCs[mcid].ValueSubstAngleIsUsed && value != ""))
                    {
                        ConfigData.PDCServers[pdc_position].PMUServers[pmu_position].PMUServerMCs[mcid].ValueSubstAngle = tmp;
                        changed = true;
                        // Any non-empty text turns the substitute on. For "12.5" with the stored
                        // angle already 12.5 but IsUsed false, the second test is true, so the
                        // flag becomes true.
                        ConfigData.PDCServers[pdc_position].PMUServers[pmu_position].PMUServerMCs[mcid].ValueSubstAngleIsUsed = !string.IsNullOrEmpty(value);
                    }
                    break;
                case DDTypeOfInfo.VSUBSTRLI:
                    double.TryParse(value, out tmp);
                    // Polar phasor channels keep their substitute in ValueSubstMagn. All other
                    // channel types use ValueSubst.
                    switch (ConfigData.PDCServers[pdc_position].PMUServers[pmu_position].PMUServerMCs[mcid].channelType)
                    {
                        case Common.Interfaces.ChannelType.PHASOR_POLAR_VOLTAGE:
                        case Common.Interfaces.ChannelType.PHASOR_POLAR_CURRENT:
                            if (string.IsNullOrEmpty(value) && ConfigData.PDCServers[pdc_position].PMUServers[pmu_position].PMUServerMCs[mcid].ValueSubstMagnIsUsed)
                            {
                                ConfigData.PDCServers[pdc_position].PMUServers[pmu_position].PMUServerMCs[mcid].ValueSubstMagnIsUsed = false;
                                changed = true;
                            }
                            else if (ConfigData.PDCServers[pdc_position].PMUServers[pmu_position].PMUServerMCs[mcid].ValueSubstMagn != tmp || (!ConfigData.PDCServers[pdc_position].PMUServers[pmu_position].PMUServerMCs[mcid].ValueSubstMagnIsUsed && value != ""))
                            {
                                changed = true;
                                ConfigData.PDCServers[pdc_position].PMUServers[pmu_position].PMUServerMCs[mcid].ValueSubstMagn = tmp;
                                ConfigData.PDCServers[pdc_position].PMUServers[pmu_position].PMUServerMCs[mcid].ValueSubstMagnIsUsed = !string.IsNullOrEmpty(value);
                                // Setting a magnitude substitute clears the plain substitute flag.
                                // The default branch does the reverse, so at most one of the two
                                // is switched on by an edit.
                                ConfigData.PDCServers[pdc_position].PMUServers[pmu_position].PMUServerMCs[mcid].ValueSubstIsUsed = false;
                            }
                            break;
                        default:
                            if (string.IsNullOrEmpty(value) && ConfigData.PDCServers[pdc_position].PMUServers[pmu_position].PMUServerMCs[mcid].ValueSubstIsUsed)
                            {
                                ConfigData.PDCServers[pdc_position].PMUServers[pmu_position].PMUServerMCs[mcid].ValueSubstIsUsed = false;
                                changed = true;
                            }
                            else if (ConfigData.PDCServers[pdc_position].PMUServers[pmu_position].PMUServerMCs[mcid].ValueSubst != tmp || (!ConfigData.PDCServers[pdc_position].PMUServers[pmu_position].PMUServerMCs[mcid].ValueSubstIsUsed && value != ""))
                            {
                                changed = true;
                                ConfigData.PDCServers[pdc_position].PMUServers[pmu_position].PMUServerMCs[mcid].ValueSubst = tmp;
                                ConfigData.PDCServers[pdc_position].PMUServers[pmu_position].PMUServerMCs[mcid].ValueSubstIsUsed = !string.IsNullOrEmpty(value);
                                ConfigData.PDCServers[pdc_position].PMUServers[pmu_position].PMUServerMCs[mcid].ValueSubstMagnIsUsed = false;
                            }
                            break;
                    }
                    break;
            }
            // The save runs only when a field actually changed.
            if (changed)
            {
                base.View.SetWaitCursor();
                ConfigData.SaveChanges(eProjectUpdateType.eDataDistribution);
            }
            return true;
        }

        public bool UpdateAfterTextChanged(DDTypeOfInfo etype, string internalPDCServerID, string PMUinarray, string value)
        {
            // Second overload: PDC-level fields plus the PMU station name, ID and nominal
            // frequency. The PDC lookup, the PMU index parsing and the return values work as in
            // the first overload.
            if (donotlistentotextchange)  // do not do it when text changes
                return false;
            IConfigData ConfigData = _projectService.ApplicationConfigData;
            int pdc_position = -1;  // position of the PDC in the array
            int pmu_position = -1;  // position of the PMU in the array
            bool found_pdc = false;
            int i_pdc = -1;
            foreach (PDCServer d in ConfigData.PDCServers)
            {
                pdc_position++;
                i_pdc++;
                if (i_pdc > ConfigData.NoPDCServers)
                    break;

                if (d.internalPDCServerID.ToString() == internalPDCServerID)
                {
                    found_pdc = true;
                    break;
                }
            }
            if (!found_pdc)
                return false;
            // convert PMUinarray to a real integer, it a pure number, just PMU
            if (!string.IsNullOrEmpty(PMUinarray))
                int.TryParse(PMUinarray, out pmu_position);

            bool changed = false;
            switch (etype)
            {
                case DDTypeOfInfo.COMMTYPE:
                    if (ConfigData.PDCServers[pdc_position].CommType != value)
                    {
                        ConfigData.PDCServers[pdc_position].CommType = value;
                        changed = true;
                        // Switching the communication type to tcp also resets remotePort to 0.
                        if (ConfigData.PDCServers[pdc_position].CommType == PMUDev.eCommTypes.tcp.ToString())
                            ConfigData.PDCServers[pdc_position].remotePort = 0;
                    }
                    break;
                case DDTypeOfInfo.PDCNAME:
                    if (ConfigData.PDCServers[pdc_position].name != value)
                    {
                        ConfigData.PDCServers[pdc_position].name = value;
                        changed = true;
                    }
                    break;
                case DDTypeOfInfo.PDCIPADDRESS:
                    // The address text is compared with localAddr.ToString(). If localAddr is
                    // null, that call throws before any parse.
                    if (ConfigData.PDCServers[pdc_position].localAddr.ToString() != value)
                    {
                        IPAddress ip = IPAddress.None;
                        if (IPAddress.TryParse(value, out ip))
                        {
                            ConfigData.PDCServers[pdc_position].localAddr = ip;
                        }
                        // changed is set even when IPAddress.TryParse fails. In that case a save
                        // happens with the address left as it was.
                        changed = true;
                    }
                    break;
                case DDTypeOfInfo.PDCLOCALPORT:
                    if (ConfigData.PDCServers[pdc_position].localPort.ToString() != value)
                    {
                        // The field is passed straight as the out argument. Text that does not
                        // parse as ushort, such as "70000", stores 0.
                        ushort.TryParse(value, out ConfigData.PDCServers[pdc_position].localPort);
                        changed = true;
                    }
                    break;
                case DDTypeOfInfo.PDCREMOTEPORT:
                    if (ConfigData.PDCServers[pdc_position].remotePort.ToString() != value)
                    {
                        ushort.TryParse(value, out ConfigData.PDCServers[pdc_position].remotePort);
                        changed = true;
                    }
                    break;
                case DDTypeOfInfo.PDCID_USER:
                    if (ConfigData.PDCServers[pdc_position].PDCServerID.ToString() != value)
                    {
                        // Text that does not parse as uint, such as "-1", stores 0 as the
                        // user-visible PDC ID.
                        uint.TryParse(value, out ConfigData.PDCServers[pdc_position].PDCServerID);
                        changed = true;
                    }
                    break;
                case DDTypeOfInfo.PDCSERVER:
                    if (ConfigData.PDCServers[pdc_position].PDCServerName != value)
                    {
                        ConfigData.PDCServers[pdc_position].PDCServerName = value;
                        changed = true;
                    }
                    break;
                case DDTypeOfInfo.PMUID_USER:
                    if (ConfigData.PDCServers[pdc_position].PMUServers[pmu_position].PMUServerID.ToString() != value)
                    {
                        uint.TryParse(value, out ConfigData.PDCServers[pdc_position].PMUServers[pmu_position].PMUServerID);
                        changed = true;
                    }
                    break;
                case DDTypeOfInfo.PDCREMOTEADDRESS:
                    if (ConfigData.PDCServers[pdc_position].remoteAddr.ToString() != value)
                    {
                        IPAddress remoteIp = IPAddress.None;
                        if (IPAddress.TryParse(value, out remoteIp))
                        {
                            ConfigData.PDCServers[pdc_position].remoteAddr = remoteIp;
                        }
                        changed = true;
                    }
                    break;
                case DDTypeOfInfo.REPRATE:
                    if (ConfigData.PDCServers[pdc_position].RepRate.ToString() != value)
                    {
                        // RepRate is a short, so "40000" or other text that does not parse stores
                        // 0.
                        short.TryParse(value, out ConfigData.PDCServers[pdc_position].RepRate);
                        changed = true;
                    }
                    break;
                case DDTypeOfInfo.STATIONNAME:
                    if (ConfigData.PDCServers[pdc_position].PMUServers[pmu_position].stationName != value)
                    {
                        ConfigData.PDCServers[pdc_position].PMUServers[pmu_position].stationName = value;
                        changed = true;
                    }
                    break;
                case DDTypeOfInfo.FNOM:
                    if (ConfigData.PDCServers[pdc_position].PMUServers[pmu_position].fnom.ToString() != value)
                    {
                        // Nominal frequency goes through a local variable, because fnom is
                        // assigned as a property and not passed by reference. Text that does not
                        // parse gives 0.
                        uint tmp = 0;
                        uint.TryParse(value, out tmp);
                        ConfigData.PDCServers[pdc_position].PMUServers[pmu_position].fnom = tmp;
                        changed = true;
                    }
                    break;
            }
            if (changed)
            {
                base.View.SetWaitCursor();
                ConfigData.SaveChanges(eProjectUpdateType.eDataDistribution);
            }
            // Returns true once the PDC is found, even if no case matched etype.
            return true;
        }

        public bool UpdateAfterTextChanged(DDTypeOfInfo etype, long MeasurementId, string internalPDCServerID, string PMUinarray, int mcid)
        {
            // Third overload: links channel mcid to a measurement or calculation ID and derives
            // the channel type from that target. It always returns false, so callers cannot use
            // the result to tell whether a save happened.
            if (donotlistentotextchange)  // do not do it when text changes
                return false;
            IConfigData ConfigData = _projectService.ApplicationConfigData;
            int pdc_position = -1;  // position of the PDC in the array
            int pmu_position = -1;  // position of the PMU in the array
            int i_pdc = -1;
            // The loop does not break on a match, so if several PDCs share the ID, the last one
            // visited is used.
            foreach (PDCServer d in ConfigData.PDCServers)
            {
                i_pdc++;
                if (i_pdc > ConfigData.NoPDCServers)
                    break;
                if (d.internalPDCServerID.ToString() == internalPDCServerID)
                {
                    pdc_position = i_pdc;
                }
            }
            if (pdc_position < 0)
                return false;
            // convert PMUinarray to a real integer, it a pure number, just PMU
            pmu_position = Convert.ToInt32(PMUinarray);
            // pmu_position comes from Convert.ToInt32, which gives 0 for null, throws on text that
            // is not a number, and can be negative. A negative index is rejected here.
            if (pmu_position < 0)
                return false;


            switch (etype)
            {
                case DDTypeOfInfo.MEASUREMENT:
                    // The long ID is cast to uint for the refID comparison and assignment. Only
                    // when they differ does the channel type get recomputed and the project get
                    // saved.
                    if (ConfigData.PDCServers[pdc_position].PMUServers[pmu_position].PMUServerMCs[mcid].refID != (uint)MeasurementId)
                    {
                        base.View.SetWaitCursor();
                        ConfigData.PDCServers[pdc_position].PMUServers[pmu_position].PMUServerMCs[mcid].refID = (uint)MeasurementId;
                        ConfigData.PDCServers[pdc_position].PMUServers[pmu_position].PMUServerMCs[mcid].channelType = GetChannelType(MeasurementId);
                        ConfigData.SaveChanges(eProjectUpdateType.eDataDistribution);
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// Derives a channel type from the measurement or calculation with the given ID. A digital
        /// measurement gives Digital. Otherwise RefUnitTypeId values 8, 7, 1 and 2 map to DFreq,
        /// Freq, polar current and polar voltage. Calculation types Uneph1, Uslpu and
        /// CalculatedDigital map to Real, DFDT and Digital. Anything else ends as undefined.
        /// </summary>
        public ChannelType GetChannelType(long measurementid)
        {
            IConfigData ConfigData = _projectService.ApplicationConfigData;
            int i = -1;
            foreach (Common.Interfaces.Measurement m in ConfigData.Measurements)
            {
                i++;
                if (i > ConfigData.NoMeasurements)
                    break;
                if (m.ID == measurementid)
                {
                    if (m.Type == Common.Interfaces.Measurement.MTypes.Digital)
                        return ChannelType.Digital;
                    switch (m.RefUnitTypeId)
                    {
                        case 8:
                            {
                                return ChannelType.DFreq;
                            }
                        case 7:
                            {
                                return ChannelType.Freq;
                            }
                        case 1:
                            {
                                return ChannelType.PHASOR_POLAR_CURRENT;
                            }
                        case 2:
                            {
                                return ChannelType.PHASOR_POLAR_VOLTAGE;
                            }
                        default:
                            break;
                    }
                    // A measurement that matches but has an unmapped unit type only leaves this
                    // loop. The calculation list is still searched for the same ID.
                    break;
                }
            }
            i = -1;
            foreach (Common.Interfaces.Calculation m in ConfigData.Calculations)
            {
                i++;
                if (i > ConfigData.NoCalculations)
                    break;
                if (m.ID == measurementid)
                {
                    switch (m.Type)
                    {
                        case Common.Interfaces.Calculation.CTypes.Uneph1:
                            {
                                return ChannelType.Real;
                            }
                        case Common.Interfaces.Calculation.CTypes.Uslpu:
                            {
                                return ChannelType.DFDT;
                            }
                        case Common.Interfaces.Calculation.CTypes.CalculatedDigital:
                            {
                                return ChannelType.Digital;
                            }
                        default:
                            break;
                    }
                    break;
                }
            }
            return ChannelType.undefined;
        }
        #endregion  // UPDATE

        /// <summary>
        /// Fills the view for the tree node just selected. RSG shows the initial page. PDC shows
        /// the server fields. PMU shows the server fields, the PMU header and one row per
        /// measurement channel. The text-changed guard stays raised throughout, so the view's field
        /// updates are not written back to the configuration.
        /// </summary>
        public bool UpdateAfterTVSelect(string what)
        {
            this.donotlistentotextchange = true;  // do not listen to TextChanged events as they are not user initiated but by this routine.
            what = what.Trim();
            // PDC and PMU
            int iServer = -1;
            int iPMU = -1;
            PDCServer pdcServer=null;

            IConfigData ConfigData = _projectService.ApplicationConfigData;
            if (what.IndexOf(Siemens.Energy.Siguard.Engineer.Common.Library.DD_LEVEL.RSG.ToString()) == 0)
            {
                // An RSG node needs no PDC lookup. The guard is cleared before this early return,
                // as on every other return.
                base.View.ShowInit();
                this.donotlistentotextchange = false;
                return true;
            }
            else if (what.IndexOf(Siemens.Energy.Siguard.Engineer.Common.Library.DD_LEVEL.PDC.ToString()) == 0 || what.IndexOf(Siemens.Energy.Siguard.Engineer.Common.Library.DD_LEVEL.PMU.ToString()) == 0)
            {
                // Extract PDC ID
                iServer = ExtractinternalPDCServerID(what);
                // The internal ID parsed from the node text is formatted with the invariant
                // culture and compared as a string with each PDC's internal ID.
                int i = -1;
                foreach (PDCServer d in ConfigData.PDCServers)
                {
                    i++;
                    if (i > ConfigData.NoPDCServers)
                        break;
                    if (d.internalPDCServerID.ToString() == iServer.ToString(System.Globalization.CultureInfo.InvariantCulture))
                    {
                        pdcServer = d;
                        break;
                    }
                }
                // An unknown PDC ends the method with false, and nothing is shown.
                if (pdcServer == null)
                {
                    this.donotlistentotextchange = false;
                    return false;
                }
                // Null addresses and a null CommType become empty strings so the view always gets
                // text.
                string localAddr = ((pdcServer.localAddr == null) ? string.Empty : pdcServer.localAddr.ToString());
                string localPort = pdcServer.localPort.ToString();
                string remotePort = pdcServer.remotePort.ToString();
                string name = pdcServer.name;
                string PDCServerName = pdcServer.PDCServerName;
                string PDCServerID = pdcServer.PDCServerID.ToString();
                string remoteAddr = ((pdcServer.remoteAddr == null) ? string.Empty : pdcServer.remoteAddr.ToString());
                string CommType = (pdcServer.CommType == null) ? string.Empty : pdcServer.CommType.ToString();
                string RepRate = pdcServer.RepRate.ToString();
                string internalPDCServerID = pdcServer.internalPDCServerID.ToString();


                // Both PDC and PMU nodes show their owning PDC's fields first. The checks that
                // follow then add the level-specific part.
                base.View.ShowPDC(localAddr, localPort, remotePort, name, PDCServerName, PDCServerID, remoteAddr, CommType, RepRate, internalPDCServerID);
            }
            if (what.IndexOf(Siemens.Energy.Siguard.Engineer.Common.Library.DD_LEVEL.PDC.ToString()) == 0)   // Selected PDC
            {
                base.View.ShowInitPDC();
                this.donotlistentotextchange = false;
                return true;
            }
            else if (what.IndexOf(Siemens.Energy.Siguard.Engineer.Common.Library.DD_LEVEL.PMU.ToString()) == 0)   // Selected PMU
            {
                // Guards the whole PMU display. Any error, such as a PMU index outside the list,
                // is shown to the user, and the method still returns true.
                try
                {
                    // Extract PDC and PMU ID
                    iServer = ExtractinternalPDCServerID(what);
                    iPMU = ExtractIndex4PMUServer(what);
                    what = what.Substring(Siemens.Energy.Siguard.Engineer.Common.Library.DD_LEVEL.PMU.ToString().Length, what.Length - Siemens.Energy.Siguard.Engineer.Common.Library.DD_LEVEL.PMU.ToString().Length - 1);
                    base.View.ShowInitPMU();

                    // The PMU is reached through the list index from the node text, not through an
                    // ID lookup.
                    base.View.ShowPMU(pdcServer.PMUServers[iPMU].stationName, pdcServer.PMUServers[iPMU].PMUServerID, iPMU, pdcServer.PMUServers[iPMU].fnom);

                    int i = -1;
                    // Visits the channels in list order and passes the loop counter i as the row
                    // index. Like the other loops, it stops once i passes NoMeasurementChannels.
                    foreach (Common.Interfaces.PMUServerMC m in pdcServer.PMUServers[iPMU].PMUServerMCs)
                    {
                        i++;
                        if (i > pdcServer.PMUServers[iPMU].NoMeasurementChannels)
                            break;
                        string name, type, vsubst, vsubstang = null, vsubstmag = null;
                        string refName = null;
                        name = m.ChannelName;
                        type = null;
                        vsubst = null;
                        vsubstang = null;
                        vsubstmag = null;
                        refName = null;
                        // A refID of 0 means no link, so the name lookup is skipped and refName
                        // stays null.
                        if (m.refID > 0)
                            refName = GetNameOfMeasurement(m.refID);

                        // Per-channel try, so one failing row is reported and the remaining
                        // channels are still shown.
                        try
                        {
                            // Each case picks the type label and the substitute texts. A
                            // substitute that is switched off is shown as an empty string, not as
                            // its stored number.
                            switch (m.channelType)
                            {
                                case Common.Interfaces.ChannelType.Real:
                                case Common.Interfaces.ChannelType.Imaginary:
                                case Common.Interfaces.ChannelType.DFDT:
                                    {
                                        type = m.channelType.ToString();
                                        if (m.ValueSubstIsUsed)
                                            vsubst = m.ValueSubst.ToString();
                                        else
                                            vsubst = "";

                                        base.View.ShowInformation4ThisMeasurementUsingNames(name, type, vsubst, vsubstang, refName, i, m.refID);
                                        break;
                                    }
                                case Common.Interfaces.ChannelType.PHASOR_POLAR_VOLTAGE:
                                case Common.Interfaces.ChannelType.PHASOR_POLAR_CURRENT:
                                    {
                                        type = m.channelType.ToString();
                                        if (m.ValueSubstMagnIsUsed)
                                            vsubstmag = m.ValueSubstMagn.ToString();
                                        else
                                            vsubstmag = "";
                                        if (m.ValueSubstAngleIsUsed)
                                            vsubstang = m.ValueSubstAngle.ToString();
                                        else
                                            vsubstang = "";
                                        // Polar phasors pass the magnitude substitute in the slot
                                        // other types use for ValueSubst, and they add the angle
                                        // substitute.
                                        base.View.ShowInformation4ThisMeasurementUsingNames(name, type, vsubstmag, vsubstang, refName, i, m.refID);
                                        break;
                                    }
                                case Common.Interfaces.ChannelType.DFreq:
                                    {
                                        // Frequency-derivative, frequency and digital channels are
                                        // shown with a fixed label instead of the enum name.
                                        type = "Hz/s";
                                        if (m.ValueSubstIsUsed)
                                            vsubst = m.ValueSubst.ToString();
                                        else
                                            vsubst = "";
                                        base.View.ShowInformation4ThisMeasurementUsingNames(name, type, vsubst, vsubstang, refName, i, m.refID);
                                        break;
                                    }
                                case Common.Interfaces.ChannelType.Freq:
                                    {
                                        type = "Hz";
                                        if (m.ValueSubstIsUsed)
                                            vsubst = m.ValueSubst.ToString();
                                        else
                                            vsubst = "";
                                        base.View.ShowInformation4ThisMeasurementUsingNames(name, type, vsubst, vsubstang, refName, i, m.refID);
                                        break;
                                    }
                                case Common.Interfaces.ChannelType.Digital:
                                    {
                                        type = "Binary";
                                        if (m.ValueSubstIsUsed)
                                            vsubst = m.ValueSubst.ToString();
                                        else
                                            vsubst = "";
                                        base.View.ShowInformation4ThisMeasurementUsingNames(name, type, vsubst, vsubstang, refName, i, m.refID);
                                        break;
                                    }
                                case Common.Interfaces.ChannelType.undefined:
                                default:
                                    {
                                        // Undefined or unlisted types are shown with type still
                                        // null and no substitute texts.
                                        base.View.ShowInformation4ThisMeasurementUsingNames(name, type, vsubst, vsubstang, refName, i, m.refID);
                                        type = "unknown";
                                        break;
                                    }
                            }//switch (m.channelType)
                        }
                        catch (Exception ex)
                        {
                            Siemens.Energy.Siguard.Engineer.Common.Library.ErrorInfoHandler.Show(ex.Message, "DataDistributionDetailPresenter.UpdateAfterTVSelect 2");
                        }
                    }// each measurement channel in the current selected PMU
                }
                catch (Exception ex)
                {
                    Siemens.Energy.Siguard.Engineer.Common.Library.ErrorInfoHandler.Show(ex.Message + ex.StackTrace, "DataDistributionDetailPresenter.UpdateAfterTVSelect");
                }
            }
            // Resets the guard so that later user edits are saved again.
            this.donotlistentotextchange = false;
            return true;
        }

        /// <summary>
        /// Removes channel mc_position from the given PMU of the given PDC. It saves and returns
        /// true only when the configuration reports success.
        /// </summary>
        public bool DeleteMC(int internalPDCServerID, int pmu_position, int mc_position)
        {
            IConfigData d = this.ProjectService.ApplicationConfigData;
            if (d.DeleteMC(internalPDCServerID, pmu_position, mc_position))
            {
                base.View.SetWaitCursor();
                d.SaveChanges(eProjectUpdateType.eDataDistribution);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Moves a channel one step up in its PMU's list through the configuration. It saves only
        /// on success, as DeleteMC does.
        /// </summary>
        public bool upMC(int internalPDCServerID, int pmu_position, int mc_position)
        {
            IConfigData d = this.ProjectService.ApplicationConfigData;
            if (d.upMC(internalPDCServerID, pmu_position, mc_position))
            {
                base.View.SetWaitCursor();
                d.SaveChanges(eProjectUpdateType.eDataDistribution);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Counterpart of upMC that moves the channel one step down. It saves only when the
        /// configuration accepts the move.
        /// </summary>
        public bool downMC(int internalPDCServerID, int pmu_position, int mc_position)
        {
            IConfigData d = this.ProjectService.ApplicationConfigData;
            if (d.downMC(internalPDCServerID, pmu_position, mc_position))
            {
                base.View.SetWaitCursor();
                d.SaveChanges(eProjectUpdateType.eDataDistribution);
                return true;
            }
            return false;
        }


        /// <summary>
        /// Injected by the dependency container through the ServiceDependency attribute. New,
        /// Duplicate, Delete and the channel methods read it through this property, while the rest
        /// read the backing field directly.
        /// </summary>
        [ServiceDependency]
        public IProjectService ProjectService
        {
            get { return _projectService; }
            set { _projectService = value; }
        }

        /// <summary>
        /// Injected like ProjectService. It is used only to parse PDC IDs and PMU positions from
        /// tree-node text.
        /// </summary>
        [ServiceDependency]
        public IApplicationService ApplicationService
        {
            get { return _applicationService; }
            set { _applicationService = value; }
        }

    }
}
