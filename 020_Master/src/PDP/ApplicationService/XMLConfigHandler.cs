/*
 * Converts between the PDP configuration XML file and a ConfigData object, and checks such files
 * against an XSD schema. Read opens the file and takes the version attribute of PDP_CONFIG. It
 * then hands the same forward-only XmlReader to ReadV100 or ReadV200, which walk every remaining
 * node in one switch over element names. They fill cd's arrays through counters that hold the last
 * used index. Elements that share a name in several sections are told apart by MyContext, a field
 * set when a section's owner element is met, so owners must come before their children in the
 * file. Write always emits the V2.00 layout, in a section order that this context switching
 * expects; Validate and InfoValidate only run a schema-validating reader over a file.
 */
using System;
using System.Net;
using System.Text;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Globalization;
using System.Windows.Forms;

using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using Siemens.Energy.Siguard.Engineer.Common.Library;

namespace Siemens.Energy.Siguard.Engineer.ProjectService
{
    /// <summary>
    /// Besides the name constants, the instance holds the reader, the writer, the version text and
    /// the current context. Read and Write both overwrite these, so calls on one instance share and
    /// change the same state. Reader and writer use the same private string constants, which keeps
    /// element and attribute spellings identical in both directions.
    /// </summary>
    public class XMLConfigHandler
    {
        #region functionID and nodenames
        // functionIDs
        private const int cPSSID = 0;
        /// <summary>
        /// Written as the refFunctionID of the Function element that Write places inside the
        /// power-system-state entry at the start of CalculatedObjects.
        /// </summary>
        private const int cPSSFunctionID = 22;

        // nodenames
        private const String versionV100 = "V1.00";
        private const String versionV200 = "V2.00";
        /// <summary>
        /// Only this bare file name goes into xsi:noNamespaceSchemaLocation. Validate and
        /// InfoValidate take the schema path as an argument instead.
        /// </summary>
        private const string cSchemaFileName = "PDP_Config.xsd";

        /// <summary>
        /// Naming used throughout: ke constants are passed to WriteStartElement and compared with
        /// element names, ka constants are attribute names, and kv constants are attribute values
        /// compared against what the file holds.
        /// </summary>
        private const string kePDPCONFIG = "PDP_CONFIG";
        private const String kaversion = "version";
        private const String kaproductName = "productName";
        /// <summary>
        /// Written into the productName attribute of PDP_CONFIG; neither reader checks it when
        /// loading.
        /// </summary>
        private const String productName = "SIGUARD-PDP";

        // V1.0
        private const String kePDCs = "PDCs";
        /// <summary>
        /// V1.00 spellings: PascalCase attribute names such as PDCID, RepRate and RefID, and PMU
        /// devices stored as PDC elements. ReadV100 uses these, while ReadV200 and Write use the
        /// camelCase set further down.
        /// </summary>
        private const String kePMUDevices = "PMUDevices";
        private const String kePDC = "PDC";
        private const String kePMUDevice = "PMUDevice";
        private const String kaCommType = "CommType";
        private const String kaIPAddr = "IPAddr";
        private const String kaPDCID = "PDCID";
        private const String kaRepRate = "RepRate";
        private const String kaTimeout = "Timeout";
        private const String kaUDPPort = "UDPPort";
        private const String kaname = "name";

        /// <summary>
        /// The PMU element name is shared by both format versions; only its ID attribute changes
        /// case (PMUID versus pmuID).
        /// </summary>
        private const string kePMU = "PMU";
        private const String kaPMUID = "PMUID";

        /// <summary>
        /// A RefMObject lists one referenced measured object of a PMU as an index and a refID; it
        /// always belongs to the PMU element read last.
        /// </summary>
        private const string keRefMObject = "RefMObject";
        private const string kaIndex = "Index";
        private const string kaRefID = "RefID";

        /// <summary>
        /// Common groups the application-wide settings. Its own case does nothing; only its
        /// children UIApplication, PDP, Protocol and Archive carry values.
        /// </summary>
        private const String keCommon = "Common";
        private const String keUIApplication = "UIApplication";
        private const String kaGEConfigFile = "GEConfigFile";
        private const String kaIPAddress = "IPAddress";
        private const String kaOnlineCycleTime = "OnlineCycleTime";

        private const String keArchive = "Archive";
        private const String kaArConfigFile = "ArConfigFile";
        private const String kaTimeRange = "TimeRange";

        /// <summary>
        /// Events holds one Transition element with appearing/disappearing texts and an
        /// IncidentKeys list of key, elementType, text and addition entries.
        /// </summary>
        private const string keEvents = "Events";
        private const string keTransition = "Transition";
        private const string kaappearing = "appearing";
        private const string kadisappearing = "disappearing";

        private const string keIncidentKeys = "IncidentKeys";
        private const string keIncidentKey = "IncidentKey";
        private const string kakey = "key";
        private const String kaelementType = "elementType";
        private const String katext = "text";
        private const String kaaddition = "addition";

        // UnitTypes
        private const String keUnitTypes = "UnitTypes";
        /// <summary>
        /// Unit types map a unitTypeID to a name and unit text; measurements, calculations and
        /// functions refer to them by refUnitTypeID.
        /// </summary>
        private const String keUnitType = "UnitType";
        private const String kaUnit = "Unit";
        private const String kaUnitTypeId = "UnitTypeId";

        // Measurements
        private const string keMeasurements = "Measurements";
        /// <summary>
        /// Phasor, Analog and Digital name measurement elements, and also channel elements of a PMU
        /// server in the PDC server section; ReadV200 tells the two apart only by MyContext.
        /// </summary>
        private const string kePhasor = "Phasor";
        private const string keAnalog = "Analog";
        private const string keDigital = "Digital";
        private const String kaArchive = "Archive";
        private const String kaID = "ID";
        private const String kaName = "Name";
        private const String kaRefUnitTypeId = "RefUnitTypeId";
        private const String kaUnitMultiplier = "UnitMultiplier";

        private const string keLimits = "Limits";
        /// <summary>
        /// High3 down to Low3 name the six limit elements of measurements, calculations and
        /// application results; ISD jobs use only High1 and High2, mapped to other slots by
        /// GetLimitPosition.
        /// </summary>
        private const string keHigh3 = "High3";
        private const string keHigh2 = "High2";
        private const string keHigh1 = "High1";
        private const string keLow1 = "Low1";
        private const string keLow2 = "Low2";
        private const string keLow3 = "Low3";
        /// <summary>
        /// Two spellings exist: IsActive/Value belong to V1.00 limit elements, while isActive/value
        /// are used by V1.00 Nominal and by every limit, nominal and flag in V2.00.
        /// </summary>
        private const String kaIsActive = "IsActive";
        private const String kaValue = "Value";
        private const string keNominal = "Nominal";
        private const String kaisActive = "isActive";
        private const String kavalue = "value";

        // CalculatedObjects
        private const String keCalculatedObjects = "CalculatedObjects";
        /// <summary>
        /// The three calculated element names set the calculation type, and in V2.00 one of them
        /// also carries the power system state, recognised by id 0.
        /// </summary>
        private const String keCalculatedPhasor = "CalculatedPhasor";
        private const String keCalculatedAnalog = "CalculatedAnalog";
        private const String keCalculatedDigital = "CalculatedDigital";
        private const String keFunction = "Function";
        private const String keFunctions = "Functions";
        private const String kaFactor = "Factor";
        private const String kaFunctionID = "FunctionID";
        private const String keOperand = "Operand";

        // ApplicationResults
        private const string keApplicationResults = "ApplicationResults";
        private const string keApplicationPhasor = "ApplicationPhasor";
        private const string keApplicationAnalog = "ApplicationAnalog";
        private const string keApplicationDigital = "ApplicationDigital";

        // PowerSystemState
        private const string kePowerSystemState = "PowerSystemState";
        /// <summary>
        /// Attribute of PowerSystemState holding its limit value; the V2.00 spelling is kalimit.
        /// </summary>
        private const string kaLimit = "Limit";

        private const string keFactor1 = "Factor1";
        private const string keFactor2 = "Factor2";
        private const string keFactor3 = "Factor3";

        // NoseCurves
        private const string keNoseCurves = "NoseCurves";
        private const string keNoseCurve = "NoseCurve";
        private const string keNoseCurve1PMU = "NoseCurve1PMU";
        private const string keNoseCurve2PMU = "NoseCurve2PMU";
        private const string keCurrentIN = "CurrentIN";
        private const string keCurrentOUT = "CurrentOUT";
        private const string keVoltageIN = "VoltageIN";
        private const string keVoltageOUT = "VoltageOUT";
        private const string keP_max = "P_max";
        private const string keU_max = "U_max";
        private const string kamaxP = "maxP";
        private const string kamaxV = "maxV";
        private const String keLine = "Line";
        private const String karOhm = "rOhm";
        private const String kaxOhm = "xOhm";
        private const String kabMicroSiemens = "bMicroSiemens";
        private const String kagMicroSiemens = "gMicroSiemens";

        // V2.0 camelCase attributes
        private const String kacommType = "commType";
        /// <summary>
        /// V2.00 attribute names in camelCase. Where V1.00 used PascalCase, ReadV200 and Write use
        /// these instead, so a name constant from the wrong set makes Move find no attribute and
        /// the value reads as its default.
        /// </summary>
        private const String kapdcID = "pdcID";
        private const String kapmuDeviceID = "pmuDeviceID";
        private const String karepRate = "repRate";
        private const String kaudpPort = "udpPort";
        private const String kapmuID = "pmuID";
        private const String kaindex = "index";
        private const String karefID = "refID";
        private const String kageConfigFile = "geConfigFile";
        private const String kaonlineCycleTime = "onlineCycleTime";
        private const String kaunit = "unit";
        private const String kaunitTypeID = "unitTypeID";
        private const String kaarchive = "archive";
        private const String kaid = "id";
        private const String karefUnitTypeID = "refUnitTypeID";
        private const String kaunitMultiplier = "unitMultiplier";
        private const String kafactor = "factor";
        private const String kafunctionID = "functionID";
        /// <summary>
        /// V2.00 names the function reference of a calculation refFunctionID, where V1.00 used
        /// FunctionID.
        /// </summary>
        private const String karefFunctionID = "refFunctionID";
        private const String kadescription = "description";
        private const String kaformula = "formula";
        private const String kaoutType = "outType";
        private const String kainputCount = "inputCount";
        /// <summary>
        /// Six input type slots for a function definition, matching InType[0] to InType[5]; Write
        /// emits only the first InputCount of them.
        /// </summary>
        private const String kain1Type = "in1Type";
        private const String kain2Type = "in2Type";
        private const String kain3Type = "in3Type";
        private const String kain4Type = "in4Type";
        private const String kain5Type = "in5Type";
        private const String kain6Type = "in6Type";
        private const String kalimit = "limit";

        // V2.0
        private const string kePDP = "PDP";
        /// <summary>
        /// Attributes of the PDP element in Common: the server address text, its port, retention
        /// periods, a timeout and a no-data cycle time.
        /// </summary>
        private const String kaipAddress = "ipAddress";
        private const String kaport = "port";
        private const String karetensionPeriod = "retensionPeriod";
        private const String karetensionPeriodArchiveMax = "retensionPeriodArchiveMax";
        private const String katimeout = "timeout";
        private const String kanoDataCycleTimeInMs = "noDataCycleTimeInMs";

        /// <summary>
        /// Both buffer paths are written by Write but never read back; Read builds them from the
        /// registry before parsing.
        /// </summary>
        private const String kapathToRingBuffer = "pathToRingBuffer";
        private const String kapathToPermanentBuffer = "pathToPermanentBuffer";
        private const String kapartDurationInMin = "partDurationInMin";
        private const String kapartsInRingBuffer = "partsInRingBuffer";
        private const String kabufferExtentsPerPart = "bufferExtentsPerPart";
        private const String kapathToCSV = "pathToCSV";
        private const String kabufferExtendsEvents = "bufferExtendsEvents";

        /// <summary>
        /// CacheParameterTable is only a wrapper; each Cache child appends one repRate/duration row
        /// to the archive's cache table.
        /// </summary>
        private const string keCacheParameterTable = "CacheParameterTable";
        private const String keCache = "Cache";
        private const String kaduration = "duration";

        private const string keProtocol = "Protocol";
        private const String kanoOfThreads = "noOfThreads";
        private const String katimeSyncActive = "timeSyncActive";
        private const String karecoveryDelay = "recoveryDelay";
        private const String kachatterBlockingDuration = "chatterBlockingDuration";
        private const String karcvErrToleranceCount = "rcvErrToleranceCount";

        private const string keApplications = "Applications";

        // ISDs
        private const string keISDs = "ISDs";
        /// <summary>
        /// isdID is used both on the ISDs group element and on each ISD element.
        /// </summary>
        private const string kaisdID = "isdID";
        private const string keISD = "ISD";
        private const string keSites = "Sites";
        private const string keSite = "Site";
        private const string kasiteID = "siteID";
        private const string keJobs = "Jobs";
        private const string keJob = "Job";
        private const string katype = "type";
        private const string keInputs = "Inputs";
        private const string keInput = "Input";
        private const string karefSiteID = "refSiteID";
        private const string keFilter = "Filter";
        private const string katimeConstant = "timeConstant";

        /// <summary>
        /// Compared against the type attribute of an ISD Job. Write emits ISD.EType names there, so
        /// these texts must equal those enum member names.
        /// </summary>
        private const String kvStatic = "Static";
        private const String kvDynamic = "Dynamic";

        // for PDC_Proxy
        private const string kePDCServers = "PDCServers";
        /// <summary>
        /// PDC server section: each PDCServer holds PMUServer elements, and each PMU server holds
        /// channel elements named Phasor, Analog, Digital, Freq or DFreq.
        /// </summary>
        private const string kePDCServer = "PDCServer";
        private const string kePMUServer = "PMUServer";
        private const string keFreq = "Freq";
        private const string keDFreq = "DFreq";
        private const string kaChannelName = "channelName";
        private const string kalocalPort = "localPort";
        private const string karemotePort = "remotePort";
        private const string karemoteAddr = "remoteAddr";
        private const string kalocalAddr = "localAddr";
        private const string kapdcServerID = "pdcServerID";
        private const string kapdcServerName = "pdcServerName";
        private const string kainternalpdcServerID = "internalPDCServerID";
        private const string kastationName = "stationName";
        private const string kapmuServerID = "pmuServerID";
        private const string kafnom = "fnom";
        /// <summary>
        /// The three value-substitution attributes are optional on a channel; their presence is
        /// recorded in matching IsUsed flags.
        /// </summary>
        private const string kaValueSubstMagn = "valueSubstMagn";
        private const string kaValueSubstAngle = "valueSubstAngle";
        private const string kaValueSubst = "valueSubst";

        // PSRs
        private const string kePSRs = "PSRs";
        /// <summary>
        /// psrID appears on the PSRs group, on each PSR and on each PSR job.
        /// </summary>
        private const string kapsrID = "psrID";
        private const string kaminResTimePSM = "minResTimePSM";
        private const string kamaxResTimePSM = "maxResTimePSM";
        private const string kePSR = "PSR";
        private const string katimeoutInMs = "timeoutInMs";
        private const string kaisEnabledISD = "isEnabledISD";
        private const string kaisUsingISD = "isUsingISD";
        private const string kajobMode = "jobMode";
        /// <summary>
        /// Values of the jobMode attribute. Write emits PSR.EJobMode names, so these texts must
        /// equal those names for a saved file to read back.
        /// </summary>
        private const String kvActivePower = "ActivePower";
        private const String kvPhaseAngle = "PhaseAngle";
        private const string kanoOfSamples = "noOfSamples";
        private const string keInput1 = "Input1";
        private const string keInput2 = "Input2";
        private const string kasignalType = "signalType";
        private const String kvVoltage = "Voltage";
        private const String kvCurrent = "Current";
        private const string kaphase = "phase";
        /// <summary>
        /// Phase values of a PSR input; they round-trip only while they equal the PSR.EPhase member
        /// names that Write emits.
        /// </summary>
        private const String kvL1 = "L1";
        private const String kvL2 = "L2";
        private const String kvL3 = "L3";
        private const string kePSModes = "PSModes";
        private const string kePSMode = "PSMode";
        private const string keOutputs = "Outputs";
        private const string keOutput = "Output";
        private const string kaphysType = "physType";
        /// <summary>
        /// physType values of a PSR output, matched against the PSR.EPhysType names that Write
        /// produces.
        /// </summary>
        private const String kvFrequency = "Frequency";
        private const String kvMagnitude = "Magnitude";
        private const String kvDamping = "Damping";

        #endregion functionID and nodenames

        #region static and public variables

        /// <summary>
        /// Reader of the current Read call. Read creates it and hands it to ReadV100 or ReadV200,
        /// which read it to the end and close it.
        /// </summary>
        private XmlReader xr;
        /// <summary>
        /// Writer of the current Write call, created there from xws and closed at the end of a
        /// successful write.
        /// </summary>
        private XmlWriter xw;

        /// <summary>
        /// Format version of the file being read. It lives in the instance, not in Read, so it
        /// keeps its value between calls.
        /// </summary>
        private string version = "";

        /// <summary>
        /// Parse and write context. Element names such as Function, Operand, Limits, High1,
        /// Nominal, Job, Input and Analog mean different things in different sections, and this
        /// value says which owner they belong to.
        /// </summary>
        private enum Context { Measurement, Calculation, PSS, ISD, PSR, Functions, ApplicationResults, PDCServer, PMUServer }
        /// <summary>
        /// Starts as Calculation and is not reset by Read or Write, so each call begins in the
        /// context the previous call on this instance ended in.
        /// </summary>
        private Context MyContext = Context.Calculation;

        /// <summary>
        /// Settings for the reader that Read creates; the constructor fills them.
        /// </summary>
        private XmlReaderSettings xrs = new XmlReaderSettings();
        private XmlWriterSettings xws = new XmlWriterSettings();

        #endregion static and public variables

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>        
        public XMLConfigHandler()
        {
            // Fragment conformance lets the reader accept well-formed fragments, so the
            // document-level rules of a full XML document are not enforced while reading.
            xrs.ConformanceLevel = ConformanceLevel.Fragment;
            // Whitespace and comment nodes never reach the switch loops, including the "Created
            // by" comment that Write places before PDP_CONFIG.
            xrs.IgnoreWhitespace = true;
            xrs.IgnoreComments = true;
            // XML-Writer Config
            xws.ConformanceLevel = ConformanceLevel.Document;
            // The declaration written by WriteStartDocument reports this encoding, and Indent puts
            // each element on its own indented line.
            xws.Encoding = Encoding.UTF8;
            xws.Indent = true;
        }

        #endregion Constructor

        /// <summary>
        /// Name of the project name attribute
        /// </summary>
        public static string kaProjectName
        {
            // Exposed as a public static property, so other code can use the same attribute name
            // that Write puts on PDP_CONFIG.
            get { return "ProjectName"; }
        }

        #region public methodes

        /// <summary>
        /// Reads a configuration file and returns the ConfigData
        /// </summary>
        /// <param name="XmlConfigPath"></param>
        /// <returns> </returns>
        public IConfigData Read(string XmlConfigPath)
        {
            // A new ConfigData per call; the file's elements are appended to whatever counts and
            // arrays it starts with.
            ConfigData cd = new ConfigData();
            // The archive paths never come from the file. They are built by plain concatenation
            // from the registry path for the GeConfig key, so that path must already end with a
            // separator. For example, D:\Data\ gives D:\Data\ArchiveRing\ and
            // D:\Data\ArchivePerm\.
            string pathToBuffer = RegistryHandler.getPath(RegistryHandler.KeySelector.GeConfig);
            cd.Common.Archive.PathToRingBuffer = pathToBuffer + "ArchiveRing" + Path.DirectorySeparatorChar;
            cd.Common.Archive.PathToPermanentBuffer = pathToBuffer + "ArchivePerm" + Path.DirectorySeparatorChar;                        
            
            // Only an XmlException while creating the reader turns into a null result; callers
            // have to expect null. Any other exception from Create goes on to the caller.
            try
            {
                xr = XmlReader.Create(XmlConfigPath, xrs);
                
            }
            catch (XmlException)
            {
                return null;
            }

            // Scans forward until PDP_CONFIG. The version reader called from there reads and
            // closes the rest of the stream, so the next Read of this loop returns false and the
            // loop ends.
            while (xr.Read())
            {
                switch (xr.Name)    // take action only for these elements
                {
                    case kePDPCONFIG:
                        // for V1.0 and V2.0 namespace exists
                        if (xr.HasAttributes)
                        {
                            // The reader stands on PDP_CONFIG, so Move only looks for the
                            // attribute on this element. If the attribute is absent the result is
                            // empty text, which counts as V1.00.
                            version = ReadString(xr, kePDPCONFIG, kaversion);
                            if (version.Length == 0)
                            {
                                version = versionV100;
                            }
                        }

                        // When PDP_CONFIG has no attributes at all, version keeps the value left
                        // by an earlier call on this instance. On a first call that value matches
                        // neither version.
                        switch (version)
                        {
                            case versionV100:
                                cd = ReadV100(xr, cd);
                                break;
                            case versionV200:
                                cd = ReadV200(xr, cd);
                                break;
                            default:
                                // An unknown version is only shown in a message box. cd is still
                                // returned, with nothing set but the two archive paths.
                                System.Windows.Forms.MessageBox.Show("Error: unknown version string " + version + " found in configuration file. ", "Error");
                                break;
                        }
                        break;
                    default:
                        break;
                }
            }
            return cd;
        }

        /// <summary>
        /// 
        /// Version for nodes introduced in V1.0
        /// </summary>
        /// <param name="xr"></param>
        /// <param name="cd"></param>
        /// <returns></returns>
        private ConfigData ReadV100(XmlReader xr, ConfigData cd)
        {
            // i, j and k hold the device, PMU and reference indices of the latest PMU, so that the
            // RefMObject elements following a PMU attach to it.
            int i = 0, j = 0, k = 0;
            String measType = "";
            while (xr.Read())
            {
                switch (xr.Name)
                {
                    case kePDCs:
                        break;
                    // Measurements
                    case kePhasor:
                    case keAnalog:
                    case keDigital:
                        // XmlReader also reports an end tag under the element's name. This check
                        // stops a closing tag from counting a second measurement.
                        if (xr.NodeType != XmlNodeType.Element)
                        {
                            break;
                        }
                        measType = "";
                        // Counters in cd hold the index of the last filled slot (-1 for none, as
                        // NoRefIDs = -1 below and the <= loops in Write show). They are
                        // incremented before the slot is filled, so the first entry lands at index
                        // 0.
                        cd.NoMeasurements++;
                        switch (xr.Name)
                        {
                            case kePhasor:
                                cd.Measurements[cd.NoMeasurements].Type = Measurement.MTypes.Phasor;
                                measType = kePhasor;
                                break;
                            case keAnalog:
                                cd.Measurements[cd.NoMeasurements].Type = Measurement.MTypes.Analog;
                                measType = keAnalog;
                                break;
                            case keDigital:
                                cd.Measurements[cd.NoMeasurements].Type = Measurement.MTypes.Digital;
                                measType = keDigital;
                                break;
                        }

                        // Each Read* helper goes through Move. Passing measType, the name of the
                        // element the reader stands on, keeps all five reads on this element
                        // instead of searching forward.
                        cd.Measurements[cd.NoMeasurements].Archive = ReadBoolean(xr, measType, "Archive");
                        cd.Measurements[cd.NoMeasurements].ID = ReadUInt32(xr, measType, kaID);
                        cd.Measurements[cd.NoMeasurements].Name = ReadString(xr, measType, kaName);
                        cd.Measurements[cd.NoMeasurements].RefUnitTypeId = ReadInt16(xr, measType, kaRefUnitTypeId);
                        cd.Measurements[cd.NoMeasurements].UnitMultiplier = ReadInt16(xr, measType, kaUnitMultiplier);
                        break;

                    // Limits carries no values itself. The High/Low elements after it fill limit
                    // slots of the newest measurement, so in V1.00 limits can only belong to
                    // measurements.
                    case keLimits:
                        cd.Measurements[cd.NoMeasurements].hasLimit = true;
                        break;

                    // Slot positions come from Limit.LimitIndex. V1.00 uses the capitalised
                    // IsActive/Value attributes on limit elements, unlike the lowercase ones on
                    // Nominal below.
                    case keHigh3:
                        cd.Measurements[cd.NoMeasurements].Limit[(int)Limit.LimitIndex.HI3].isActive = ReadBoolean(xr, keHigh3, kaIsActive);
                        cd.Measurements[cd.NoMeasurements].Limit[(int)Limit.LimitIndex.HI3].Value = ReadDouble(xr, keHigh3, kaValue);
                        break;
                    case keHigh2:
                        cd.Measurements[cd.NoMeasurements].Limit[(int)Limit.LimitIndex.HI2].isActive = ReadBoolean(xr, keHigh2, kaIsActive);
                        cd.Measurements[cd.NoMeasurements].Limit[(int)Limit.LimitIndex.HI2].Value = ReadDouble(xr, keHigh2, kaValue);
                        break;
                    case keHigh1:
                        cd.Measurements[cd.NoMeasurements].Limit[(int)Limit.LimitIndex.HI1].isActive = ReadBoolean(xr, keHigh1, kaIsActive);
                        cd.Measurements[cd.NoMeasurements].Limit[(int)Limit.LimitIndex.HI1].Value = ReadDouble(xr, keHigh1, kaValue);
                        break;
                    case keLow1:
                        cd.Measurements[cd.NoMeasurements].Limit[(int)Limit.LimitIndex.LO1].isActive = ReadBoolean(xr, keLow1, kaIsActive);
                        cd.Measurements[cd.NoMeasurements].Limit[(int)Limit.LimitIndex.LO1].Value = ReadDouble(xr, keLow1, kaValue);
                        break;
                    case keLow2:
                        cd.Measurements[cd.NoMeasurements].Limit[(int)Limit.LimitIndex.LO2].isActive = ReadBoolean(xr, keLow2, kaIsActive);
                        cd.Measurements[cd.NoMeasurements].Limit[(int)Limit.LimitIndex.LO2].Value = ReadDouble(xr, keLow2, kaValue);
                        break;
                    case keLow3:
                        cd.Measurements[cd.NoMeasurements].Limit[(int)Limit.LimitIndex.LO3].isActive = ReadBoolean(xr, keLow3, kaIsActive);
                        cd.Measurements[cd.NoMeasurements].Limit[(int)Limit.LimitIndex.LO3].Value = ReadDouble(xr, keLow3, kaValue);
                        break;

                    // Setting hasNominal marks the nominal value as present, separately from its
                    // own isActive flag.
                    case keNominal:
                        cd.Measurements[cd.NoMeasurements].hasNominal = true;
                        cd.Measurements[cd.NoMeasurements].Nominal.isActive = ReadBoolean(xr, keNominal, kaisActive);
                        cd.Measurements[cd.NoMeasurements].Nominal.Value = ReadDouble(xr, keNominal, kavalue);
                        break;

                    case keCalculatedPhasor:
                    case keCalculatedAnalog:
                    case keCalculatedDigital:
                        // Setting Calculation context here sends the Operand elements that follow
                        // to this calculation rather than to the power system state.
                        MyContext = Context.Calculation;
                        if (xr.NodeType != XmlNodeType.Element)
                        {
                            break;
                        }
                        MyContext = Context.Calculation;
                        cd.NoCalculations++;
                        // NoRefIDs starts at -1, so the first Operand raises it to 0 and fills
                        // RefID[0].
                        cd.Calculations[cd.NoCalculations].NoRefIDs = -1;

                        string calctype = "";
                        switch (xr.Name)
                        {
                            case keCalculatedPhasor:
                                calctype = keCalculatedPhasor;
                                cd.Calculations[cd.NoCalculations].Type = Calculation.CTypes.CalculatedPhasor;
                                break;
                            case keCalculatedAnalog:
                                calctype = keCalculatedAnalog;
                                cd.Calculations[cd.NoCalculations].Type = Calculation.CTypes.CalculatedAnalog;
                                break;
                            case keCalculatedDigital:
                                calctype = keCalculatedDigital;
                                cd.Calculations[cd.NoCalculations].Type = Calculation.CTypes.CalculatedDigital;
                                break;
                        }

                        cd.Calculations[cd.NoCalculations].Archive = ReadBoolean(xr, calctype, "Archive"); // 1.0 only
                        cd.Calculations[cd.NoCalculations].ID = ReadUInt32(xr, calctype, kaID);
                        cd.Calculations[cd.NoCalculations].Name = ReadString(xr, calctype, kaName);
                        cd.Calculations[cd.NoCalculations].RefUnitTypeId = ReadInt16(xr, calctype, kaRefUnitTypeId);
                        cd.Calculations[cd.NoCalculations].UnitMultiplier = ReadInt16(xr, calctype, kaUnitMultiplier);
                        break;

                    // A V1.00 Function element carries the factor and the function ID of the
                    // newest calculation; its operands arrive as separate Operand elements.
                    case keFunction:        // V1.00 and V2.00
                        if (xr.NodeType != XmlNodeType.Element)
                        {
                            break;
                        }
                        cd.Calculations[cd.NoCalculations].Factor = ReadDouble(xr, keFunction, kaFactor);
                        cd.Calculations[cd.NoCalculations].RefFunctionID = ReadInt16(xr, keFunction, kaFunctionID);
                        break;
                    case keOperand:         // V1.00 and V2.00
                        // Operand depends on context. Inside a calculation it appends one
                        // referenced ID. After a PowerSystemState it appends a factor and an ID to
                        // the PSS operand arrays. In any other context it is ignored.
                        if (Context.Calculation == MyContext)
                        {
                            cd.Calculations[cd.NoCalculations].NoRefIDs++;
                            cd.Calculations[cd.NoCalculations].RefID[cd.Calculations[cd.NoCalculations].NoRefIDs] = ReadUInt32(xr, keOperand, kaRefID);
                            break;
                        }
                        if (Context.PSS == MyContext)
                        {
                            cd.PSS.NoOperands++;
                            cd.PSS.Factor[cd.PSS.NoOperands] = ReadDouble(xr, keOperand, kaFactor);
                            cd.PSS.RefID[cd.PSS.NoOperands] = ReadUInt32(xr, keOperand, kaRefID);
                        }
                        break;
                    case kePowerSystemState:
                        if (xr.NodeType != XmlNodeType.Element)
                        {
                            break;
                        }
                        // From here on, Operand elements belong to the power system state until a
                        // calculated element switches the context back.
                        MyContext = Context.PSS;
                        cd.PSS.ID = ReadUInt32(xr, kePowerSystemState, kaID);
                        cd.PSS.Limit = ReadDouble(xr, kePowerSystemState, kaLimit);
                        cd.PSS.Name = ReadString(xr, kePowerSystemState, kaName);
                        break;
                    case keFactor1:
                        if (xr.NodeType != XmlNodeType.Element)
                        {
                            break;
                        }
                        cd.PSS.Factor1 = ReadDouble(xr, keFactor1, kavalue);
                        break;
                    case keFactor2:
                        if (xr.NodeType != XmlNodeType.Element)
                        {
                            break;
                        }
                        cd.PSS.Factor2 = ReadDouble(xr, keFactor2, kavalue);
                        break;
                    case keFactor3:
                        if (xr.NodeType != XmlNodeType.Element)
                        {
                            break;
                        }
                        cd.PSS.Factor3 = ReadDouble(xr, keFactor3, kavalue);
                        break;
                    // Every V1.00 nose curve becomes a 2-PMU curve. Its line values are set to
                    // zero explicitly, because V1.00 has no Line element that could fill them.
                    case keNoseCurve:
                        if (xr.NodeType != XmlNodeType.Element)
                        {
                            break;
                        }
                        cd.NoNoseCurves++;
                        cd.NCs[cd.NoNoseCurves].Type = NoseCurve.NCType.NC2PMU;    // the only type created in V1.0
                        cd.NCs[cd.NoNoseCurves].Line.ROhm = 0.0;
                        cd.NCs[cd.NoNoseCurves].Line.XOhm = 0.0;
                        cd.NCs[cd.NoNoseCurves].Line.BMicroSiemens = 0.0;
                        cd.NCs[cd.NoNoseCurves].Line.GMicroSiemens = 0.0;
                        cd.NCs[cd.NoNoseCurves].ID = ReadUInt32(xr, keNoseCurve, kaID);
                        cd.NCs[cd.NoNoseCurves].Name = ReadString(xr, keNoseCurve, kaName);
                        break;
                    case keCurrentIN:
                        cd.NCs[cd.NoNoseCurves].CIRefID = ReadUInt32(xr, keCurrentIN, kaRefID);
                        break;
                    case keCurrentOUT:
                        cd.NCs[cd.NoNoseCurves].CORefID = ReadUInt32(xr, keCurrentOUT, kaRefID);
                        break;
                    case keVoltageIN:
                        cd.NCs[cd.NoNoseCurves].VIRefID = ReadUInt32(xr, keVoltageIN, kaRefID);
                        break;
                    case keVoltageOUT:
                        cd.NCs[cd.NoNoseCurves].VORefID = ReadUInt32(xr, keVoltageOUT, kaRefID);
                        break;
                    case keP_max:
                        cd.NCs[cd.NoNoseCurves].Pmax = ReadDouble(xr, keP_max, kavalue);
                        break;
                    case keU_max:
                        cd.NCs[cd.NoNoseCurves].Umax = ReadDouble(xr, keU_max, kavalue);
                        break;

                    case kePMUDevices:
                        break;
                    // A V1.00 PDC element describes a PMU device. It goes into the same PMUDevs
                    // array as V2.00 PMUDevice elements, so both versions end up in one structure.
                    case kePDC: // PMUDev
                        if (xr.NodeType != XmlNodeType.Element)
                        {
                            break;
                        }
                        String ipPort;
                        ipPort = "";
                        cd.NoPMUDevs++;
                        // NoPMUs = -1 prepares this device so that its first PMU element gets
                        // index 0.
                        cd.PMUDevs[cd.NoPMUDevs].NoPMUs = -1;
                        cd.PMUDevs[cd.NoPMUDevs].CommType = ReadString(xr, kePDC, kaCommType);

                        // The same attribute text is given to getIPAddress for the address and to
                        // getPort for IPPort. A failed parse only shows a message, and reading
                        // goes on with IPAddr as TryParse leaves it on failure.
                        ipPort = ReadString(xr, kePDC, kaIPAddr);
                        if (!IPAddress.TryParse(cd.PMUDevs[cd.NoPMUDevs].getIPAddress(ipPort), out cd.PMUDevs[cd.NoPMUDevs].IPAddr))
                        {
                            MessageBox.Show("ERROR: cannot parse IP Address from " + ipPort, "Error in XMLConfigHandler.Read");
                        }
                        
                        cd.PMUDevs[cd.NoPMUDevs].IPPort = cd.PMUDevs[cd.NoPMUDevs].getPort(ipPort);
                        ReadString(xr, kePDC, "IPAddr");
                        cd.PMUDevs[cd.NoPMUDevs].PMUDevID = ReadInt16(xr, kePDC, kaPDCID);
                        cd.PMUDevs[cd.NoPMUDevs].RepRate = ReadInt16(xr, kePDC, kaRepRate);
                        cd.PMUDevs[cd.NoPMUDevs].Timeout = ReadInt16(xr, kePDC, kaTimeout);
                        // The port is read as Int16 and then cast, so the attribute text must fit
                        // -32768 to 32767. A larger value, for example 40000, makes the decimal
                        // conversion in ReadInt16 throw OverflowException.
                        cd.PMUDevs[cd.NoPMUDevs].UDPPort = (UInt16)ReadInt16(xr, kePDC, kaUDPPort);
                        cd.PMUDevs[cd.NoPMUDevs].name = ReadString(xr, kePDC, kaname);
                        break;
                    case kePMU: // PMU
                        if (xr.NodeType != XmlNodeType.Element)
                        {
                            break;
                        }
                        // A PMU always attaches to the device counted last. NoRef = -1 makes its
                        // first RefMObject land at index 0.
                        cd.PMUDevs[cd.NoPMUDevs].NoPMUs++;
                        i = cd.NoPMUDevs;
                        j = cd.PMUDevs[cd.NoPMUDevs].NoPMUs;
                        cd.PMUDevs[i].PMUs[j].NoRef = -1;

                        cd.PMUDevs[i].PMUs[j].PMUID = ReadInt16(xr, kePMU, kaPMUID);
                        cd.PMUDevs[i].PMUs[j].name = ReadString(xr, kePMU, kaname);

                        break;
                    // Uses i and j from the last PMU element, so every reference is stored under
                    // the PMU that precedes it in the file.
                    case keRefMObject:
                        cd.PMUDevs[i].PMUs[j].NoRef++;
                        k = cd.PMUDevs[i].PMUs[j].NoRef;
                        cd.PMUDevs[i].PMUs[j].Ref[k].Index = ReadInt16(xr, keRefMObject, kaIndex);
                        cd.PMUDevs[i].PMUs[j].Ref[k].RefID = ReadUInt32(xr, keRefMObject, kaRefID);
                        break;
                    case keCommon:
                        break;
                    case keUIApplication:
                        cd.Common.UIApplication.GEConfigFile = ReadString(xr, keUIApplication, kaGEConfigFile);
                        break;
                }
            }
            // Closing the reader here is what ends Read's outer loop, since that loop runs on the
            // same reader.
            xr.Close();
            cd.UpdateMeasurementCrossReferences();  // update field HasCalculations
            return cd;
        }

        /// <summary>
        /// 
        /// Version for nodes introduced in V2.0
        /// </summary>
        /// <param name="xr"></param>
        /// <param name="cd"></param>
        /// <returns></returns>
        private ConfigData ReadV200(XmlReader xr, ConfigData cd)
        {
            // Job, input, mode and output indices start at -1 and are set by their owner elements
            // (Job, Input1/Input2, PSMode). A child element met before its owner indexes with -1,
            // which fails and lands in the catch below.
            int i = 0, j = 0, k = 0;
            int iJob = -1;
            int iInput = -1;
            int iPSRJob = -1;
            int iPSRInput = -1;
            int iInp = -1;
            int iOutput = -1;
            int iMode = -1;
            string measType = "";
            // MCType keeps the channel element name, because the reader moves onto attributes and
            // xr.Name then no longer names the element.
            string MCType = "";
            // isAct and value carry one limit pair from the file to StoreLimitSet.
            bool isAct = false;
            double value = 0;

            // Any exception while walking the file is shown with its full text and then rethrown,
            // so Read throws in that case instead of returning a partly filled object.
            try
            {
                while (xr.Read())
                {
                    switch (xr.Name)
                    {
                        case keUnitTypes:
                            break;
                        // Unit types go into static arrays on the UnitTypes type, not into cd;
                        // cd.NoUnitTypes only counts them. Reading another file therefore fills
                        // the same static slots again from index 0 upward.
                        case keUnitType:
                            cd.NoUnitTypes++;
                            UnitTypes.Name[cd.NoUnitTypes] = ReadString(xr, keUnitType, kaname);
                            UnitTypes.Unit[cd.NoUnitTypes] = ReadString(xr, keUnitType, kaunit);
                            UnitTypes.UnitTypeId[cd.NoUnitTypes] = ReadInt16(xr, keUnitType, kaunitTypeID);
                            break;
                        case kePMUDevices:
                            break;

                        // V2.00 form of a PMU device: a PMUDevice element with camelCase
                        // attributes, stored exactly like the V1.00 PDC element.
                        case kePMUDevice: // PMUDev
                            if (xr.NodeType != XmlNodeType.Element)
                            {
                                break;
                            }
                            String ipPort;
                            ipPort = "";
                            cd.NoPMUDevs++;
                            cd.PMUDevs[cd.NoPMUDevs].NoPMUs = -1;

                            cd.PMUDevs[cd.NoPMUDevs].CommType = ReadString(xr, kePMUDevice, kacommType);

                            ipPort = ReadString(xr, kePMUDevice, kaipAddress);
                            if (!IPAddress.TryParse(cd.PMUDevs[cd.NoPMUDevs].getIPAddress(ipPort), out cd.PMUDevs[cd.NoPMUDevs].IPAddr))
                            {
                                MessageBox.Show("ERROR: cannot parse IP Address from " + ipPort, "Error in XMLConfigHandler.Read");
                            }

                            cd.PMUDevs[cd.NoPMUDevs].IPPort = cd.PMUDevs[cd.NoPMUDevs].getPort(ipPort);
                            ReadString(xr, kePMUDevice, kaipAddress);
                            cd.PMUDevs[cd.NoPMUDevs].PMUDevID = ReadInt16(xr, kePMUDevice, kapmuDeviceID);
                            cd.PMUDevs[cd.NoPMUDevs].RepRate = ReadInt16(xr, kePMUDevice, karepRate);
                            cd.PMUDevs[cd.NoPMUDevs].Timeout = ReadInt16(xr, kePMUDevice, katimeout);
                            // Read as UInt16, so ports from 0 to 65535 are accepted; a negative
                            // text throws OverflowException.
                            cd.PMUDevs[cd.NoPMUDevs].UDPPort = ReadUInt16(xr, kePMUDevice, kaudpPort);
                            cd.PMUDevs[cd.NoPMUDevs].name = ReadString(xr, kePMUDevice, kaname);
                            break;

                        case kePMU: // PMU
                            if (xr.NodeType != XmlNodeType.Element)
                            {
                                break;
                            }
                            cd.PMUDevs[cd.NoPMUDevs].NoPMUs++;
                            i = cd.NoPMUDevs;
                            j = cd.PMUDevs[cd.NoPMUDevs].NoPMUs;
                            cd.PMUDevs[i].PMUs[j].NoRef = -1;

                            cd.PMUDevs[i].PMUs[j].PMUID = ReadInt16(xr, kePMU, kapmuID);
                            cd.PMUDevs[i].PMUs[j].name = ReadString(xr, kePMU, kaname);

                            break;

                        case keRefMObject:
                            cd.PMUDevs[i].PMUs[j].NoRef++;
                            k = cd.PMUDevs[i].PMUs[j].NoRef;
                            cd.PMUDevs[i].PMUs[j].Ref[k].Index = ReadInt16(xr, keRefMObject, kaindex);
                            cd.PMUDevs[i].PMUs[j].Ref[k].RefID = ReadUInt32(xr, keRefMObject, karefID);
                            break;
                        case keCommon:
                            break;
                        case keUIApplication:
                            cd.Common.UIApplication.GEConfigFile = ReadString(xr, keUIApplication, kageConfigFile);
                            break;

                        // kaArchive has the same text as keArchive, so this case handles the
                        // Archive element in Common. NoOfMapRows is reset to -1 because each Cache
                        // element after it appends one row.
                        case kaArchive:
                            if (xr.NodeType != XmlNodeType.Element)
                            {
                                break;
                            }
                            cd.Common.Archive.NoOfMapRows = -1;
                            cd.Common.Archive.IsActive       = ReadBoolean(xr, keArchive, kaisActive);
                            cd.Common.Archive.PartDurationInMin = ReadInt16(xr, keArchive, kapartDurationInMin); 
                            cd.Common.Archive.PartsInRingBuffer = ReadInt16(xr, keArchive, kapartsInRingBuffer);
                            cd.Common.Archive.BufferExtendsPerPart = ReadInt16(xr, keArchive, kabufferExtentsPerPart);
                            cd.Common.Archive.PathToCSV      = ReadString(xr, keArchive, kapathToCSV);
                            cd.Common.Archive.BufferExtendsEvents = ReadUInt32(xr, keArchive, kabufferExtendsEvents); 
                            break;

                        // Depends on the Archive element before it having reset NoOfMapRows;
                        // without that reset, rows would continue from whatever count cd started
                        // with.
                        case keCache:
                            {
                                cd.Common.Archive.NoOfMapRows++;
                                cd.Common.Archive.CacheParameterTable[cd.Common.Archive.NoOfMapRows].RepRate = ReadInt16(xr, keCache, karepRate);
                                cd.Common.Archive.CacheParameterTable[cd.Common.Archive.NoOfMapRows].Duration = ReadInt16(xr, keCache, kaduration);
                            }
                            break;

                        // Protocol and PDP have no end-tag check. That works because Write gives
                        // them no child content, so XmlWriter closes them as empty elements and no
                        // separate end tag comes through here.
                        case keProtocol:
                            cd.Common.Protocol.NoOfThreads              = ReadInt16(xr, keProtocol, kanoOfThreads); 
                            cd.Common.Protocol.ChatterBlockingDuration  = ReadInt16(xr, keProtocol, kachatterBlockingDuration);
                            cd.Common.Protocol.RcvErrToleranceCount     = ReadInt16(xr, keProtocol, karcvErrToleranceCount);
                            cd.Common.Protocol.RecoveryDelay =ReadInt16(xr, keProtocol, karecoveryDelay);
                            cd.Common.Protocol.TimeSyncActive = ReadBoolean(xr, keProtocol, katimeSyncActive);
                            break;

                        case kePDP:
                            cd.Common.PDP.IPAddress             = ReadString(xr, kePDP, kaipAddress);
                            cd.Common.PDP.Port                  = ReadUInt16(xr, kePDP, kaport);
                            cd.Common.PDP.RetensionPeriod       = ReadInt16(xr, kePDP, karetensionPeriod);
                            cd.Common.PDP.RetensionPeriodArchiveMax = ReadInt16(xr, kePDP, karetensionPeriodArchiveMax);
                            cd.Common.PDP.Timeout               = ReadInt16(xr, kePDP, katimeout);
                            cd.Common.PDP.NoDataCycleTimeInMs   = ReadInt16(xr, kePDP, kanoDataCycleTimeInMs);
                            break;

                        // Transition and IncidentKey are read the same way, as empty elements. The
                        // order of attributes in the file does not matter, because Move looks each
                        // one up by name.
                        case keTransition:
                            cd.Evnts.TransitionAppearing = ReadString(xr, keTransition, kaappearing);
                            cd.Evnts.TransitionDisappearing = ReadString(xr, keTransition, kadisappearing);
                            break;
                        case keIncidentKey:
                            cd.Evnts.NoIncidenceKeys++;
                            cd.Evnts.Incidence[cd.Evnts.NoIncidenceKeys].Key = ReadString(xr, keIncidentKey, kakey);
                            cd.Evnts.Incidence[cd.Evnts.NoIncidenceKeys].ElementType = ReadString(xr, keIncidentKey, kaelementType);
                            cd.Evnts.Incidence[cd.Evnts.NoIncidenceKeys].Text = ReadString(xr, keIncidentKey, katext);
                            cd.Evnts.Incidence[cd.Evnts.NoIncidenceKeys].Addition = ReadString(xr, keIncidentKey, kaaddition);
                            break;

                        // Functions only switches the context. The Function elements inside it are
                        // function definitions, while Function elements inside calculated objects
                        // carry a calculation's factor and function reference.
                        case keFunctions:
                            MyContext = Context.Functions;
                            break;
                        // One element name, two meanings: in Functions context a new definition is
                        // appended, and in Calculation context the factor of the newest
                        // calculation is set. In any other context the element is skipped.
                        case keFunction:
                            switch (MyContext)
                            {
                                case Context.Functions:
                                {
                                    cd.NoFunctions++;
                                    cd.Functions[cd.NoFunctions].FunctionID = ReadUInt16(xr, keFunction, kafunctionID);
                                    cd.Functions[cd.NoFunctions].Description = ReadString(xr, keFunction, kadescription);
                                    cd.Functions[cd.NoFunctions].Formula = ReadString(xr, keFunction, kaformula);
                                    // Absent in-type attributes read as empty text, which ToType
                                    // maps to NULL. Write omits in-types beyond InputCount, so a
                                    // function with InputCount 2 reads back with InType[2] to
                                    // InType[5] set to NULL.
                                    cd.Functions[cd.NoFunctions].OutType = ToType(ReadString(xr, keFunction, kaoutType));
                                    cd.Functions[cd.NoFunctions].RefUnitTypeID = ReadInt16(xr, keFunction, karefUnitTypeID);
                                    cd.Functions[cd.NoFunctions].InputCount = ReadUInt16(xr, keFunction, kainputCount);
                                    cd.Functions[cd.NoFunctions].InType[0] = ToType(ReadString(xr, keFunction, kain1Type));
                                    cd.Functions[cd.NoFunctions].InType[1] = ToType(ReadString(xr, keFunction, kain2Type));
                                    cd.Functions[cd.NoFunctions].InType[2] = ToType(ReadString(xr, keFunction, kain3Type));
                                    cd.Functions[cd.NoFunctions].InType[3] = ToType(ReadString(xr, keFunction, kain4Type));
                                    cd.Functions[cd.NoFunctions].InType[4] = ToType(ReadString(xr, keFunction, kain5Type));
                                    cd.Functions[cd.NoFunctions].InType[5] = ToType(ReadString(xr, keFunction, kain6Type));
                                }
                                    break;
                                case Context.Calculation:
                                    // An end tag carries no attributes, so this skips the closing
                                    // Function tag of a calculation instead of overwriting factor
                                    // and reference with 0.
                                    if (!xr.HasAttributes)
                                    {
                                        break;
                                    }
                                    cd.Calculations[cd.NoCalculations].Factor = ReadDouble(xr, keFunction, kafactor);
                                    cd.Calculations[cd.NoCalculations].RefFunctionID = ReadInt16(xr, keFunction, karefFunctionID);
                                    break;
                            }
                            break;
                        // Measurements only sets the context. The measurement elements inside it
                        // also set Measurement context themselves in the branch below.
                        case keMeasurements:
                            MyContext = Context.Measurement;
                            break;

                        // Each PDCServer starts a new server and switches to PDCServer context,
                        // which is what lets the PMUServer elements inside it through.
                        case kePDCServer:
                            if (xr.NodeType != XmlNodeType.Element)
                            {
                                break;
                            }
                            MyContext = Context.PDCServer;
                            String addrString;
                            addrString = "";
                            cd.NoPDCServers++;
                            cd.PDCServers[cd.NoPDCServers].CommType = ReadString(xr, kePDCServer, kacommType);
                            // remotePort exists only for TCP servers. Write makes the same
                            // comparison against the tcp enum name to decide whether to emit it.
                            if (cd.PDCServers[cd.NoPDCServers].CommType == PMUDev.eCommTypes.tcp.ToString())
                            {
                                cd.PDCServers[cd.NoPDCServers].remotePort = ReadUInt16(xr, kePDCServer, karemotePort);
                            }
                            cd.PDCServers[cd.NoPDCServers].localPort = ReadUInt16(xr, kePDCServer, kalocalPort);

                            addrString = ReadString(xr, kePDCServer, kalocalAddr);
                            // A failed address parse is reported and reading continues; the
                            // address field then holds whatever TryParse leaves on failure.
                            if (!IPAddress.TryParse(addrString, out cd.PDCServers[cd.NoPDCServers].localAddr))
                            {
                                MessageBox.Show("ERROR: cannot parse IP Address from " + addrString, "Error in XMLConfigHandler.Read");
                            }
                            addrString = ReadString(xr, kePDCServer, karemoteAddr);
                            if (!IPAddress.TryParse(addrString, out cd.PDCServers[cd.NoPDCServers].remoteAddr))
                            {
                                MessageBox.Show("ERROR: cannot parse IP Address from " + addrString, "Error in XMLConfigHandler.Read");
                            }

                            cd.PDCServers[cd.NoPDCServers].RepRate = ReadInt16(xr, kePDCServer, karepRate);

                            cd.PDCServers[cd.NoPDCServers].PDCServerName = ReadString(xr, kePDCServer, kapdcServerName);
                            cd.PDCServers[cd.NoPDCServers].internalPDCServerID = ReadUInt16(xr, kePDCServer, kainternalpdcServerID);

                            cd.PDCServers[cd.NoPDCServers].name = ReadString(xr, kePDCServer, kaname);
                            cd.PDCServers[cd.NoPDCServers].PDCServerID = ReadUInt16(xr, kePDCServer, kapdcServerID);
                            break;

                        // A PMUServer outside a PDC server section is ignored. Only PDCServer or
                        // PMUServer context lets it through, and the end tag is filtered out as
                        // well.
                        case kePMUServer:
                            if ((xr.NodeType != XmlNodeType.Element) ||
                                ((MyContext != Context.PMUServer) && (MyContext != Context.PDCServer)))
                            {
                                break;
                            }

                            MyContext = Context.PMUServer;
                            // The pre-increment both counts the new PMU server and gives its
                            // index.
                            int idx = ++cd.PDCServers[cd.NoPDCServers].NoPMUServers;

                            cd.PDCServers[cd.NoPDCServers].PMUServers[idx].PMUServerID = ReadUInt16(xr, kePMUServer, kapmuServerID);
                            cd.PDCServers[cd.NoPDCServers].PMUServers[idx].stationName = ReadString(xr, kePMUServer, kastationName);
                            cd.PDCServers[cd.NoPDCServers].PMUServers[idx].fnom = ReadUInt32(xr, kePMUServer, kafnom);

                            break;

                        case keAnalog:
                        case kePhasor:
                        case keDigital:
                        case keFreq:
                        case keDFreq:
                            if (xr.NodeType != XmlNodeType.Element)
                            {
                                break;
                            }

                            // In PMUServer context these names are measurement channels of the
                            // newest PMU server. Anywhere else, Phasor, Analog and Digital are
                            // measurements.
                            if (MyContext == Context.PMUServer)
                            {
                                // XMLWriter writes also values for PDC_Server
                                MCType = xr.Name;

                                idx = cd.PDCServers[cd.NoPDCServers].NoPMUServers;
                                // Channels attach to the newest PMU server of the newest PDC
                                // server. The counter again holds the last index, and the
                                // pre-increment gives the new slot.
                                int idx2 = ++cd.PDCServers[cd.NoPDCServers].PMUServers[idx].NoMeasurementChannels;

                                // Freq and DFreq channels carry no channelName, matching Write,
                                // which skips that attribute for those two types.
                                if ((MCType != keFreq) && (MCType != keDFreq))
                                {
                                    cd.PDCServers[cd.NoPDCServers].PMUServers[idx].PMUServerMCs[idx2].ChannelName = ReadString(xr, MCType, kaChannelName);
                                }
                                cd.PDCServers[cd.NoPDCServers].PMUServers[idx].PMUServerMCs[idx2].refID = ReadUInt32(xr, MCType, karefID);
                                cd.PDCServers[cd.NoPDCServers].PMUServers[idx].PMUServerMCs[idx2].Type = MCType;

                                switch (MCType)
                                {
                                    case kePhasor:
                                    case keAnalog:
                                    {
                                        // For Phasor and Analog, the type attribute names a
                                        // ChannelType member and is parsed by name; an unknown
                                        // name makes Enum.Parse throw. An empty type leaves
                                        // channelType unchanged.
                                        string nextType = ReadString(xr, MCType, katype);
                                        if (!string.IsNullOrEmpty(nextType))
                                        {
                                            cd.PDCServers[cd.NoPDCServers].PMUServers[idx].PMUServerMCs[idx2].channelType =
                                                    (ChannelType)Enum.Parse(typeof (ChannelType), nextType);
                                        }
                                        break;
                                    }
                                    case keDFreq:
                                        cd.PDCServers[cd.NoPDCServers].PMUServers[idx].PMUServerMCs[idx2].channelType = ChannelType.DFreq;
                                        break;
                                    case keFreq:
                                        cd.PDCServers[cd.NoPDCServers].PMUServers[idx].PMUServerMCs[idx2].channelType = ChannelType.Freq;
                                        break;
                                    case keDigital:
                                        cd.PDCServers[cd.NoPDCServers].PMUServers[idx].PMUServerMCs[idx2].channelType = ChannelType.Digital;
                                        break;
                                }
                                // Each substitute value is optional. A non-empty attribute sets
                                // the value and its IsUsed flag, otherwise only the flag is
                                // cleared. Write emits the attribute only when the flag is set, so
                                // the flags survive a save and reload.
                                if (!string.IsNullOrEmpty(xr.GetAttribute(kaValueSubstAngle)))
                                {
                                    cd.PDCServers[cd.NoPDCServers].PMUServers[idx].PMUServerMCs[idx2].ValueSubstAngle = ReadDouble(xr, MCType, kaValueSubstAngle);
                                    cd.PDCServers[cd.NoPDCServers].PMUServers[idx].PMUServerMCs[idx2].ValueSubstAngleIsUsed = true;
                                }
                                else
                                {
                                    cd.PDCServers[cd.NoPDCServers].PMUServers[idx].PMUServerMCs[idx2].ValueSubstAngleIsUsed = false;
                                }
                                if (!string.IsNullOrEmpty(xr.GetAttribute(kaValueSubstMagn)))
                                {
                                    cd.PDCServers[cd.NoPDCServers].PMUServers[idx].PMUServerMCs[idx2].ValueSubstMagn = ReadDouble(xr, MCType, kaValueSubstMagn);
                                    cd.PDCServers[cd.NoPDCServers].PMUServers[idx].PMUServerMCs[idx2].ValueSubstMagnIsUsed = true;
                                }
                                else
                                {
                                    cd.PDCServers[cd.NoPDCServers].PMUServers[idx].PMUServerMCs[idx2].ValueSubstMagnIsUsed = false;
                                }
                                if (!string.IsNullOrEmpty(xr.GetAttribute(kaValueSubst)))
                                {
                                    cd.PDCServers[cd.NoPDCServers].PMUServers[idx].PMUServerMCs[idx2].ValueSubst = ReadDouble(xr, MCType, kaValueSubst);
                                    cd.PDCServers[cd.NoPDCServers].PMUServers[idx].PMUServerMCs[idx2].ValueSubstIsUsed = true;
                                }
                                else
                                {
                                    cd.PDCServers[cd.NoPDCServers].PMUServers[idx].PMUServerMCs[idx2].ValueSubstIsUsed = false;
                                }
                            }
                            else
                            {
                                // The measurement branch also sets Measurement context, so the
                                // Limits and Nominal elements that follow attach to this
                                // measurement.
                                measType = "";
                                MyContext = Context.Measurement;
                                cd.NoMeasurements++;
                                switch (xr.Name)
                                {
                                    case kePhasor:
                                        cd.Measurements[cd.NoMeasurements].Type = Measurement.MTypes.Phasor;
                                        measType = kePhasor;
                                        break;
                                    case keAnalog:
                                        cd.Measurements[cd.NoMeasurements].Type = Measurement.MTypes.Analog;
                                        measType = keAnalog;
                                        break;
                                    case keDigital:
                                        cd.Measurements[cd.NoMeasurements].Type = Measurement.MTypes.Digital;
                                        measType = keDigital;
                                        break;
                                }
                                // V2.00 measurements use the lowercase archive, id, name,
                                // refUnitTypeID and unitMultiplier attributes. Digital
                                // measurements have no unit attributes in the file, so those two
                                // read as 0.
                                cd.Measurements[cd.NoMeasurements].Archive = ReadBoolean(xr, measType, kaarchive);
                                cd.Measurements[cd.NoMeasurements].ID = ReadUInt32(xr, measType, kaid);
                                cd.Measurements[cd.NoMeasurements].Name = ReadString(xr, measType, kaname);
                                cd.Measurements[cd.NoMeasurements].RefUnitTypeId = ReadInt16(xr, measType, karefUnitTypeID);
                                cd.Measurements[cd.NoMeasurements].UnitMultiplier = ReadInt16(xr, measType, kaunitMultiplier);
                            }
                            break;

                        // Limits only marks the current owner as having limits. In ISD context
                        // nothing is marked here, because the limit elements are stored through
                        // StoreLimitSet.
                        case keLimits:
                            if (Context.Measurement == MyContext)
                            {
                                cd.Measurements[cd.NoMeasurements].hasLimit = true;
                            }
                            if (Context.Calculation == MyContext)
                            {
                                cd.Calculations[cd.NoCalculations].hasLimit = true;
                            }
                            if (Context.ApplicationResults == MyContext)
                            {
                                cd.ApplicationResults[cd.NoApplicationResults].hasLimit = true;
                            }
                            break;
                        case keHigh3:
                        case keHigh2:
                        case keHigh1:
                        case keLow1:
                        case keLow2:
                        case keLow3:
                            // The element name is kept before reading, because Move leaves the
                            // reader on an attribute. StoreLimitSet then picks the owner by
                            // context, and iJob names the ISD job when the context is ISD.
                            string elemName = xr.Name;
                            isAct = ReadBoolean(xr, elemName, kaisActive);
                            value = ReadDouble(xr, elemName, kavalue);
                            StoreLimitSet(cd, MyContext, elemName, isAct, value, iJob);
                            break;

                        // Nominal attaches to the owner given by the context; in ISD, PSR, PSS or
                        // PDC server contexts it is ignored.
                        case keNominal:
                            switch (MyContext)
                            {
                                case Context.Measurement:
                                    cd.Measurements[cd.NoMeasurements].hasNominal = true;
                                    cd.Measurements[cd.NoMeasurements].Nominal.isActive = ReadBoolean(xr, keNominal, kaisActive);
                                    cd.Measurements[cd.NoMeasurements].Nominal.Value = ReadDouble(xr, keNominal, kavalue);
                                    break;
                                case Context.Calculation:
                                    cd.Calculations[cd.NoCalculations].hasNominal = true;
                                    cd.Calculations[cd.NoCalculations].Nominal.isActive = ReadBoolean(xr, keNominal, kaisActive);
                                    cd.Calculations[cd.NoCalculations].Nominal.Value = ReadDouble(xr, keNominal, kavalue);
                                    break;
                                case Context.ApplicationResults:
                                    cd.ApplicationResults[cd.NoApplicationResults].hasNominal = true;
                                    cd.ApplicationResults[cd.NoApplicationResults].Nominal.isActive = ReadBoolean(xr, keNominal, kaisActive);
                                    cd.ApplicationResults[cd.NoApplicationResults].Nominal.Value = ReadDouble(xr, keNominal, kavalue);
                                    break;
                            }
                            break;

                        // These literal texts equal the keCalculated* constants.
                        case "CalculatedPhasor":
                        case "CalculatedAnalog":
                        case "CalculatedDigital":
                            if (xr.NodeType != XmlNodeType.Element)
                            {
                                break;
                            }
                            // The element name is saved before ReadUInt32 because Move leaves the
                            // reader on the id attribute, and xr.Name then returns the attribute's
                            // name.
                            string calcElement = xr.Name;
                            uint calcID = ReadUInt32(xr, xr.Name, kaid);    // distinguishes the calls caught by this case marks
                            // Write emits the power system state as a CalculatedAnalog carrying
                            // cd.PSS.ID, and an id of 0 sends such an element to PSS context
                            // without using a calculation slot. For example, id 0 fills cd.PSS
                            // while id 17 becomes the next calculation.
                            if (calcID == 0)
                            {
                                MyContext = Context.PSS;
                            }
                            else
                            {
                                MyContext = Context.Calculation;
                                cd.NoCalculations++;
                                cd.Calculations[cd.NoCalculations].NoRefIDs = -1;
                            }
                            string calcType = "";
                            switch (calcElement)
                            {
                                case keCalculatedPhasor:
                                    calcType = keCalculatedPhasor;
                                    if (MyContext == Context.Calculation)
                                    {
                                        cd.Calculations[cd.NoCalculations].Type = Calculation.CTypes.CalculatedPhasor;
                                    }
                                    break;
                                case keCalculatedAnalog:
                                    calcType = keCalculatedAnalog;
                                    if (MyContext == Context.Calculation)
                                    {
                                        cd.Calculations[cd.NoCalculations].Type = Calculation.CTypes.CalculatedAnalog;
                                    }
                                    break;
                                case keCalculatedDigital:
                                    calcType = keCalculatedDigital;
                                    if (MyContext == Context.Calculation)
                                    {
                                        cd.Calculations[cd.NoCalculations].Type = Calculation.CTypes.CalculatedDigital;
                                    }
                                    break;
                            }

                            // In PSS context the archive flag, name and unit reference go to
                            // cd.PSS. Its Operand children then fill the PSS factor and reference
                            // arrays.
                            switch (MyContext)
                            {
                                case Context.PSS:
                                    cd.PSS.ID = calcID;
                                    cd.PSS.Archive = ReadBoolean(xr, calcType, kaarchive);
                                    cd.PSS.Name = ReadString(xr, calcType, kaname);
                                    cd.PSS.RefUnitTypeID = ReadUInt32(xr, calcType, karefUnitTypeID);
                                    break;
                                case Context.Calculation:
                                    cd.Calculations[cd.NoCalculations].Archive = ReadBoolean(xr, calcType, kaarchive);
                                    cd.Calculations[cd.NoCalculations].ID = calcID;
                                    cd.Calculations[cd.NoCalculations].Name = ReadString(xr, calcType, kaname);
                                    cd.Calculations[cd.NoCalculations].RefUnitTypeId = ReadInt16(xr, calcType, karefUnitTypeID);
                                    cd.Calculations[cd.NoCalculations].UnitMultiplier = ReadInt16(xr, calcType, kaunitMultiplier);
                                    break;
                            }

                            break;

                        // Same two meanings as in ReadV100, but with the lowercase factor and
                        // refID attributes. Operands in any other context are ignored.
                        case keOperand:
                            switch (MyContext)
                            {
                                case Context.Calculation:
                                    cd.Calculations[cd.NoCalculations].NoRefIDs++;
                                    cd.Calculations[cd.NoCalculations].RefID[cd.Calculations[cd.NoCalculations].NoRefIDs] = ReadUInt32(xr, keOperand, karefID);
                                    break;
                                case Context.PSS:
                                    cd.PSS.NoOperands++;
                                    cd.PSS.Factor[cd.PSS.NoOperands] = ReadDouble(xr, keOperand, kafactor);
                                    cd.PSS.RefID[cd.PSS.NoOperands] = ReadUInt32(xr, keOperand, karefID);
                                    break;
                            }
                            break;

                        // PowerSystemState carries refID and limit. Its refID overwrites the PSS
                        // ID taken from the id-0 calculated entry, and the PSS context stays set
                        // for the Factor1 to Factor3 elements that follow.
                        case kePowerSystemState:
                            if (xr.NodeType != XmlNodeType.Element)
                            {
                                break;
                            }
                            MyContext = Context.PSS;
                            cd.PSS.ID = ReadUInt32(xr, kePowerSystemState, karefID);
                            cd.PSS.Limit = ReadDouble(xr, kePowerSystemState, kalimit);
                            break;

                        case keFactor1:
                            if (xr.NodeType != XmlNodeType.Element)
                            {
                                break;
                            }
                            cd.PSS.Factor1 = ReadDouble(xr, keFactor1, kavalue);
                            break;
                        case keFactor2:
                            if (xr.NodeType != XmlNodeType.Element)
                            {
                                break;
                            }
                            cd.PSS.Factor2 = ReadDouble(xr, keFactor2, kavalue);
                            break;
                        case keFactor3:
                            if (xr.NodeType != XmlNodeType.Element)
                            {
                                break;
                            }
                            cd.PSS.Factor3 = ReadDouble(xr, keFactor3, kavalue);
                            break;

                        // V2.00 states the nose curve type through the element name, and maxV/maxP
                        // are attributes here instead of the V1.00 child elements.
                        case keNoseCurve1PMU:
                            if (xr.NodeType != XmlNodeType.Element)
                            {
                                break;
                            }
                            cd.NoNoseCurves++;
                            cd.NCs[cd.NoNoseCurves].Type = NoseCurve.NCType.NC1PMU;
                            cd.NCs[cd.NoNoseCurves].ID = ReadUInt32(xr, keNoseCurve1PMU, kaid);
                            cd.NCs[cd.NoNoseCurves].Name = ReadString(xr, keNoseCurve1PMU, kaname);
                            cd.NCs[cd.NoNoseCurves].Umax = ReadDouble(xr, keNoseCurve1PMU, kamaxV);
                            cd.NCs[cd.NoNoseCurves].Pmax = ReadDouble(xr, keNoseCurve1PMU, kamaxP);
                            break;
                        case keNoseCurve2PMU:
                            if (xr.NodeType != XmlNodeType.Element)
                            {
                                break;
                            }
                            cd.NoNoseCurves++;
                            cd.NCs[cd.NoNoseCurves].Type = NoseCurve.NCType.NC2PMU;
                            cd.NCs[cd.NoNoseCurves].ID = ReadUInt32(xr, keNoseCurve2PMU, kaid);
                            cd.NCs[cd.NoNoseCurves].Name = ReadString(xr, keNoseCurve2PMU, kaname);
                            cd.NCs[cd.NoNoseCurves].Umax = ReadDouble(xr, keNoseCurve2PMU, kamaxV);
                            cd.NCs[cd.NoNoseCurves].Pmax = ReadDouble(xr, keNoseCurve2PMU, kamaxP);
                            break;
                        case keCurrentIN:
                            // The IN/OUT references fill the nose curve read last. Write gives a
                            // 1-PMU curve a Line element and a 2-PMU curve VoltageOUT/CurrentOUT,
                            // so each curve only gets the fields of its own type.
                            cd.NCs[cd.NoNoseCurves].CIRefID = ReadUInt32(xr, keCurrentIN, karefID);
                            break;
                        case keCurrentOUT:
                            cd.NCs[cd.NoNoseCurves].CORefID = ReadUInt32(xr, keCurrentOUT, karefID);
                            break;
                        case keVoltageIN:
                            cd.NCs[cd.NoNoseCurves].VIRefID = ReadUInt32(xr, keVoltageIN, karefID);
                            break;
                        case keVoltageOUT:
                            cd.NCs[cd.NoNoseCurves].VORefID = ReadUInt32(xr, keVoltageOUT, karefID);
                            break;
                        case keLine:
                            // read Line data for PMUs
                            cd.NCs[cd.NoNoseCurves].Line.ROhm = ReadDouble(xr, keLine, karOhm);
                            cd.NCs[cd.NoNoseCurves].Line.XOhm = ReadDouble(xr, keLine, kaxOhm);
                            cd.NCs[cd.NoNoseCurves].Line.BMicroSiemens = ReadDouble(xr, keLine, kabMicroSiemens);
                            cd.NCs[cd.NoNoseCurves].Line.GMicroSiemens = ReadDouble(xr, keLine, kagMicroSiemens);
                            break;

                        // Application results work like measurements. Setting their context sends
                        // the Limits and Nominal elements that follow to this result.
                        case keApplicationPhasor:
                        case keApplicationAnalog:
                        case keApplicationDigital:
                            if (xr.NodeType != XmlNodeType.Element)
                            {
                                break;
                            }
                            String appResultType = xr.Name;
                            MyContext = Context.ApplicationResults;
                            cd.NoApplicationResults++;
                            switch (appResultType)
                            {
                                case keApplicationPhasor:
                                    measType = keApplicationPhasor;
                                    cd.ApplicationResults[cd.NoApplicationResults].AType = ApplicationResult.ATypes.ApplicationPhasor;
                                    break;
                                case keApplicationAnalog:
                                    measType = keApplicationAnalog;
                                    cd.ApplicationResults[cd.NoApplicationResults].AType = ApplicationResult.ATypes.ApplicationAnalog;
                                    break;
                                case keApplicationDigital:
                                    measType = keApplicationDigital;
                                    cd.ApplicationResults[cd.NoApplicationResults].AType = ApplicationResult.ATypes.ApplicationDigital;
                                    break;
                            }
                            cd.ApplicationResults[cd.NoApplicationResults].Archive = ReadBoolean(xr, measType, kaarchive);
                            cd.ApplicationResults[cd.NoApplicationResults].ID = ReadUInt32(xr, measType, kaid);
                            cd.ApplicationResults[cd.NoApplicationResults].Name = ReadString(xr, measType, kaname);
                            cd.ApplicationResults[cd.NoApplicationResults].RefUnitTypeId = ReadInt16(xr, measType, karefUnitTypeID);
                            cd.ApplicationResults[cd.NoApplicationResults].UnitMultiplier = ReadInt16(xr, measType, kaunitMultiplier);
                            break;

                        // ISDs sets ISD context even without attributes; the group's name and
                        // isdID are read only when attributes are present.
                        case keISDs:
                            MyContext = Context.ISD;
                            if (xr.HasAttributes)
                            {
                                // read ISDsName and ISDsID
                                cd.ISDsName = ReadString(xr, keISDs, kaname);
                                cd.ISDsID = ReadInt16(xr, keISDs, kaisdID);
                            }
                            break;
                        // Each ISD element starts a new ISD; the Site and Job elements after it
                        // attach to this one.
                        case keISD:
                            if (xr.NodeType != XmlNodeType.Element)
                            {
                                break;
                            }
                            MyContext = Context.ISD;
                            cd.NoISDs++;
                            cd.ISDs[cd.NoISDs].Name = ReadString(xr, keISD, kaname);
                            cd.ISDs[cd.NoISDs].ID = ReadInt16(xr, keISD, kaisdID);
                            cd.ISDs[cd.NoISDs].IsActive = ReadBoolean(xr, keISD, kaisActive);
                            cd.ISDs[cd.NoISDs].Timeout = ReadDouble(xr, keISD, katimeout);
                            break;
                        // Site has no end-tag check; this relies on Site being written as an empty
                        // element, as Write does.
                        case keSite:
                            cd.ISDs[cd.NoISDs].NoSites++;
                            short noSite = cd.ISDs[cd.NoISDs].NoSites;
                            cd.ISDs[cd.NoISDs].Site[noSite].SiteID = ReadUInt32(xr, keSite, kasiteID);
                            cd.ISDs[cd.NoISDs].Site[noSite].IsActive = ReadBoolean(xr, keSite, kaisActive);
                            break;
                        // Job is used by both ISDs and PSRs, and the current context decides which
                        // one the new job belongs to.
                        case keJob:
                            if (xr.NodeType != XmlNodeType.Element)
                            {
                                break;
                            }
                            switch (MyContext)
                            {
                                case Context.ISD:
                                    cd.ISDs[cd.NoISDs].NoJobs++;
                                    iJob = cd.ISDs[cd.NoISDs].NoJobs;
                                    // The type text must equal an ISD.EType name as written by
                                    // Write. Static or Dynamic decides later how StoreLimitSet
                                    // treats this job's limits.
                                    switch (ReadString(xr, keJob, katype))
                                    {
                                        case kvStatic:
                                            cd.ISDs[cd.NoISDs].Job[iJob].Type = ISD.EType.Static;
                                            break;
                                        case kvDynamic:
                                            cd.ISDs[cd.NoISDs].Job[iJob].Type = ISD.EType.Dynamic;
                                            break;
                                        default:
                                            // An unknown type is reported and the job's Type stays
                                            // as it was. The second ReadString finds the same
                                            // attribute again because the reader is still on this
                                            // Job element.
                                            ErrorInfoHandler.Show("Found illegal ISD job type " + ReadString(xr, keJob, katype), "XMLConfigHandler.ReadV200");
                                            break;
                                    }
                                    cd.ISDs[cd.NoISDs].Job[iJob].IsActive = ReadBoolean(xr, keJob, kaisActive);
                                    break;
                                // In PSR context the job gets its own counter, iPSRJob, separate
                                // from the ISD job index iJob.
                                case Context.PSR:
                                    cd.PSRs[cd.NoPSRs].NoJob++;
                                    iPSRJob = cd.PSRs[cd.NoPSRs].NoJob;
                                    cd.PSRs[cd.NoPSRs].Job[iPSRJob].Name = ReadString(xr, keJob, kaname);
                                    cd.PSRs[cd.NoPSRs].Job[iPSRJob].PsrID = ReadUInt32(xr, keJob, kapsrID);
                                    cd.PSRs[cd.NoPSRs].Job[iPSRJob].IsUsingISD = ReadBoolean(xr, keJob, kaisUsingISD);
                                    cd.PSRs[cd.NoPSRs].Job[iPSRJob].IsActive = ReadBoolean(xr, keJob, kaisActive);
                                    cd.PSRs[cd.NoPSRs].Job[iPSRJob].BufferSamples = ReadUInt16(xr, keJob, kanoOfSamples);
                                    cd.PSRs[cd.NoPSRs].Job[iPSRJob].RepRate = ReadInt16(xr, keJob, karepRate);
                                    // jobMode must equal a name that JobMode.ToString() writes;
                                    // any other text leaves JobMode unchanged.
                                    String typeString = ReadString(xr, keJob, kajobMode);
                                    switch (typeString)
                                    {
                                        case kvActivePower:
                                            {
                                                cd.PSRs[cd.NoPSRs].Job[iPSRJob].JobMode = PSR.EJobMode.ActivePower;
                                                break;
                                            }

                                        case kvPhaseAngle:
                                            {
                                                cd.PSRs[cd.NoPSRs].Job[iPSRJob].JobMode = PSR.EJobMode.PhaseAngle;
                                                break;
                                            }

                                        default:
                                            break;
                                    }
                                    break;

                                default:
                                    break;
                            }
                            break;

                        // In ISD context, Input appends a site/refID pair to the newest ISD job.
                        // In PSR context it belongs to the input group opened by the last Input1
                        // or Input2.
                        case keInput:
                            switch (MyContext)
                            {
                                case Context.ISD:
                                    cd.ISDs[cd.NoISDs].Job[iJob].NoInputs++;
                                    iInput = cd.ISDs[cd.NoISDs].Job[iJob].NoInputs;
                                    cd.ISDs[cd.NoISDs].Job[iJob].Input[iInput].RefSiteID = ReadUInt32(xr, keInput, karefSiteID);
                                    cd.ISDs[cd.NoISDs].Job[iJob].Input[iInput].RefID = ReadUInt32(xr, keInput, karefID);
                                    break;

                                case Context.PSR:
                                    // PSR inputs are nested: Input1/Input2 set iPSRInput, and each
                                    // Input inside appends a phase and a refID to that group.
                                    cd.PSRs[cd.NoPSRs].Job[iPSRJob].Input[iPSRInput].NoInp++;
                                    iInp = cd.PSRs[cd.NoPSRs].Job[iPSRJob].Input[iPSRInput].NoInp;
                                    switch (ReadString(xr, keInput, kaphase))
                                    {
                                        case kvL1:
                                            {
                                                cd.PSRs[cd.NoPSRs].Job[iPSRJob].Input[iPSRInput].Inp[iInp].Phase = PSR.EPhase.L1;
                                                break;
                                            }

                                        case kvL2:
                                            {
                                                cd.PSRs[cd.NoPSRs].Job[iPSRJob].Input[iPSRInput].Inp[iInp].Phase = PSR.EPhase.L2;
                                                break;
                                            }

                                        case kvL3:
                                            {
                                                cd.PSRs[cd.NoPSRs].Job[iPSRJob].Input[iPSRInput].Inp[iInp].Phase = PSR.EPhase.L3;
                                                break;
                                            }

                                        default:
                                            {
                                                break;
                                            }
                                    }
                                    cd.PSRs[cd.NoPSRs].Job[iPSRJob].Input[iPSRInput].Inp[iInp].RefID = ReadUInt32(xr, keInput, karefID);
                                    break;

                                default:
                                    break;
                            }
                            break;
                        // The filter time constant always goes to the newest ISD job, indexed by
                        // iJob.
                        case keFilter:
                            cd.ISDs[cd.NoISDs].Job[iJob].FilterTimeConstant = ReadDouble(xr, keFilter, katimeConstant);
                            break;

                        // PSRs switches to PSR context and reads the group-level name, ID and
                        // minimum and maximum time values.
                        case kePSRs:
                            if (xr.NodeType != XmlNodeType.Element)
                            {
                                break;
                            }
                            MyContext = Context.PSR;
                            cd.PSRsName = ReadString(xr, kePSRs, kaname);
                            cd.PSRsID = ReadUInt16(xr, kePSRs, kapsrID);
                            cd.PSRsMinTime = ReadUInt16(xr, kePSRs, kaminResTimePSM);
                            cd.PSRsMaxTime = ReadUInt16(xr, kePSRs, kamaxResTimePSM);
                            break;
                        // Each PSR element starts a new PSR; the jobs that follow attach to it
                        // through cd.NoPSRs.
                        case kePSR:
                            if (xr.NodeType != XmlNodeType.Element)
                            {
                                break;
                            }
                            cd.NoPSRs++;
                            cd.PSRs[cd.NoPSRs].Name = ReadString(xr, kePSR, kaname);
                            cd.PSRs[cd.NoPSRs].PsrID = ReadUInt16(xr, kePSR, kapsrID);
                            cd.PSRs[cd.NoPSRs].Timeout = ReadUInt16(xr, kePSR, katimeoutInMs);
                            cd.PSRs[cd.NoPSRs].IsEnabledISD = ReadBoolean(xr, kePSR, kaisEnabledISD);
                            cd.PSRs[cd.NoPSRs].IsActive = ReadBoolean(xr, kePSR, kaisActive);
                            break;
                        // Write names the first input group Input1 and every later one Input2.
                        // Both names are handled the same way here, so the order in the file alone
                        // gives the index, for example 0, 1, 2 for Input1, Input2, Input2.
                        case keInput1:
                        case keInput2:
                            if (xr.NodeType != XmlNodeType.Element)
                            {
                                break;
                            }
                            if (MyContext != Context.PSR)
                            {
                                break;
                            }
                            String elementName = xr.Name;
                            // Input groups are counted per PSR job. The group index is kept in
                            // iPSRInput for the nested Input elements.
                            cd.PSRs[cd.NoPSRs].Job[iPSRJob].NoInput++;
                            iPSRInput = cd.PSRs[cd.NoPSRs].Job[iPSRJob].NoInput;
                            switch (ReadString(xr, elementName, kasignalType))
                            {
                                case kvVoltage:
                                    cd.PSRs[cd.NoPSRs].Job[iPSRJob].Input[iPSRInput].SignalType = PSR.ESignalType.Voltage;
                                    break;
                                case kvCurrent:
                                    cd.PSRs[cd.NoPSRs].Job[iPSRJob].Input[iPSRInput].SignalType = PSR.ESignalType.Current;
                                    break;
                                default:
                                    break;
                            }
                            break;

                        // A PSMode only opens a new mode slot; its Output elements fill it through
                        // iMode.
                        case kePSMode:
                            if (xr.NodeType != XmlNodeType.Element)
                            {
                                break;
                            }
                            cd.PSRs[cd.NoPSRs].Job[iPSRJob].NoModes++;
                            iMode = cd.PSRs[cd.NoPSRs].Job[iPSRJob].NoModes;
                            break;
                        // The output goes into the mode opened last. An unknown physType leaves
                        // PhysType unchanged, but the refID is still read.
                        case keOutput:
                            cd.PSRs[cd.NoPSRs].Job[iPSRJob].PSModes[iMode].NoOutput++;
                            iOutput = cd.PSRs[cd.NoPSRs].Job[iPSRJob].PSModes[iMode].NoOutput;
                            String typeS = ReadString(xr, keOutput, kaphysType);
                            switch (typeS)
                            {
                                case kvFrequency:
                                    {
                                        cd.PSRs[cd.NoPSRs].Job[iPSRJob].PSModes[iMode].Output[iOutput].PhysType = PSR.EPhysType.Frequency;
                                        break;
                                    }

                                case kvMagnitude:
                                    {
                                        cd.PSRs[cd.NoPSRs].Job[iPSRJob].PSModes[iMode].Output[iOutput].PhysType = PSR.EPhysType.Magnitude;
                                        break;
                                    }

                                case kvDamping:
                                    {
                                        cd.PSRs[cd.NoPSRs].Job[iPSRJob].PSModes[iMode].Output[iOutput].PhysType = PSR.EPhysType.Damping;
                                        break;
                                    }

                                default:
                                    {
                                        break;
                                    }
                            }
                            cd.PSRs[cd.NoPSRs].Job[iPSRJob].PSModes[iMode].Output[iOutput].RefID = ReadUInt32(xr, keOutput, karefID);
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                // e.ToString() includes the exception type and stack trace, which helps to locate
                // the element that failed.
                ErrorInfoHandler.Show("Exception! " + e.ToString(), "XMLConfigHandler.ReadV200");
                throw;
            }
            // Reached only after the loop has read the whole file. Closing here is what lets
            // Read's outer loop stop.
            xr.Close();
            
            cd.UpdateMeasurementCrossReferences();  // update field HasCalculations
            return cd;
        }

        /// <summary>
        /// Writes a complete configuration file, filled by as much as possible from ConfigData
        /// </summary>
        /// <param name="cd"></param>
        /// <param name="XmlConfigPath"></param>
        /// <returns></returns>
        public bool Write(IConfigData cd, string XmlConfigPath)
        {
            // Every exception in the write is caught below and turned into a message and a false
            // result; true is returned only after the writer has been closed.
            try
            {
                CultureInfo ci = CultureInfo.InvariantCulture;
                // This local version shadows the field and holds the assembly version for the
                // header comment; the file's format version attribute is always versionV200.
                string             version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                DateTime          tn =    DateTime.Now;

                // Create an instance of StreamWriter to write text to a file that has default encoding (UTF-8).
                try
                {
                    // An XmlException while creating the writer returns false before anything is
                    // written. Other exceptions reach the outer catch.
                    xw = XmlWriter.Create(XmlConfigPath, xws);
                }
                catch (XmlException e)
                {
                    ErrorInfoHandler.Show("XMLConfigHandler: Unable to create XML Writer instance for file " + XmlConfigPath + Environment.NewLine + "XmlException description: " + e.ToString(), "Error");
                    return false;
                }
                // The false argument writes standalone="no" into the XML declaration.
                xw.WriteStartDocument(false);
                String sVersion = @"Created by SIGUARD-PDP Engineer Version ";
                sVersion = sVersion + version + @" at " + tn.ToString(ci);
                // The header comment holds the assembly version and the local time, formatted with
                // the invariant culture. Readers skip it through IgnoreComments.
                xw.WriteComment(sVersion);
                xw.WriteStartElement(kePDPCONFIG);// "PDP_CONFIG");

                String schemaFileName = cSchemaFileName;//"PDP_Config.xsd";
                // a bug with default xmlns with value xsi cannot be written in this way; so do it manually
                xw.WriteAttributeString("xmlns", "xsi", "http://www.w3.org/2000/xmlns/", "http://www.w3.org/2001/XMLSchema-instance");
                // Declares the xsi prefix explicitly and points noNamespaceSchemaLocation at the
                // schema file name; PDP_CONFIG itself stays in no namespace.
                xw.WriteAttributeString("xsi", "noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance", schemaFileName);

                // Product name, project name and the fixed format version go onto the root
                // element. Read only ever looks at the version.
                xw.WriteAttributeString(kaproductName, productName);
                xw.WriteAttributeString(kaProjectName, cd.ProjectName);
                xw.WriteAttributeString(kaversion, versionV200);

                // PMUDevices is left out completely when there is no device, that is when the
                // count is below 0.
                if (cd.NoPMUDevs >= 0)
                {
                    // write PMUDevices  V1.0 and V2.0
                    xw.WriteStartElement(kePMUDevices);
                    // Counts hold the last used index, so every loop here runs while the index is
                    // <= the count and does nothing for -1.
                    for (short devN = 0; devN <= cd.NoPMUDevs; devN++)
                    {
                        String ipPort = "";
                        xw.WriteStartElement(kePMUDevice);
                        xw.WriteAttributeString(kacommType, cd.PMUDevs[devN].CommType);
                        // Address and port are joined into one attribute text again, the same text
                        // that getIPAddress and getPort take apart when reading.
                        ipPort = cd.PMUDevs[devN].setIPAddrPort(cd.PMUDevs[devN].IPAddr.ToString(), (uint)cd.PMUDevs[devN].IPPort);
                        xw.WriteAttributeString(kaipAddress, ipPort);
                        xw.WriteAttributeString(kapmuDeviceID, cd.PMUDevs[devN].PMUDevID.ToString(ci));
                        xw.WriteAttributeString(karepRate, cd.PMUDevs[devN].RepRate.ToString(ci));
                        xw.WriteAttributeString(katimeout, cd.PMUDevs[devN].Timeout.ToString(ci));
                        xw.WriteAttributeString(kaudpPort, cd.PMUDevs[devN].UDPPort.ToString(ci));
                        xw.WriteAttributeString(kaname, cd.PMUDevs[devN].name);

                        
                        // Nested loops write each PMU and its references as children of their
                        // device, which gives ReadV200 the owner-before-child order it depends on.
                        for (short pmuN = 0; pmuN <= cd.PMUDevs[devN].NoPMUs; pmuN++)
                        {
                            xw.WriteStartElement(kePMU);
                            xw.WriteAttributeString(kapmuID, cd.PMUDevs[devN].PMUs[pmuN].PMUID.ToString(ci));
                            xw.WriteAttributeString(kaname, cd.PMUDevs[devN].PMUs[pmuN].name);

                            for (short refN = 0; refN <= cd.PMUDevs[devN].PMUs[pmuN].NoRef; refN++)
                            {
                                xw.WriteStartElement(keRefMObject);
                                xw.WriteAttributeString(kaindex, cd.PMUDevs[devN].PMUs[pmuN].Ref[refN].Index.ToString(ci));
                                xw.WriteAttributeString(karefID, cd.PMUDevs[devN].PMUs[pmuN].Ref[refN].RefID.ToString(ci));
                                xw.WriteEndElement();//kaRefMObject
                            }
                            xw.WriteEndElement();//kaPMU
                        }
                        xw.WriteEndElement();//kaPMUDevice
                    }
                    xw.WriteEndElement();//kaPMUDevices
                }


                // write Common
                xw.WriteStartElement(keCommon);
                //write UIAplications
                xw.WriteStartElement(keUIApplication);
                // Common and its four children are always written. Archive must come before its
                // Cache rows, because reading Archive resets the row count.
                xw.WriteAttributeString(kageConfigFile, cd.Common.UIApplication.GEConfigFile);
                xw.WriteEndElement(); //UIApplication
                //write PDP
                xw.WriteStartElement(kePDP);
                xw.WriteAttributeString(kaipAddress, cd.Common.PDP.IPAddress);
                xw.WriteAttributeString(kaport, cd.Common.PDP.Port.ToString(ci));
                xw.WriteAttributeString(karetensionPeriod, cd.Common.PDP.RetensionPeriod.ToString(ci));
                xw.WriteAttributeString(karetensionPeriodArchiveMax, cd.Common.PDP.RetensionPeriodArchiveMax.ToString(ci));
                xw.WriteAttributeString(katimeout, cd.Common.PDP.Timeout.ToString(ci));
                xw.WriteAttributeString(kanoDataCycleTimeInMs, cd.Common.PDP.NoDataCycleTimeInMs.ToString(ci));

                xw.WriteEndElement();//PDP
                //write Protocol
                xw.WriteStartElement(keProtocol);
                xw.WriteAttributeString(kanoOfThreads, cd.Common.Protocol.NoOfThreads.ToString(ci));
                xw.WriteAttributeString(kachatterBlockingDuration, cd.Common.Protocol.ChatterBlockingDuration.ToString(ci));
                xw.WriteAttributeString(karcvErrToleranceCount, cd.Common.Protocol.RcvErrToleranceCount.ToString(ci));
                xw.WriteAttributeString(karecoveryDelay, cd.Common.Protocol.RecoveryDelay.ToString(ci));
                // Booleans go through HandleBoolean to get the lowercase text that
                // ReadContentAsBoolean accepts.
                xw.WriteAttributeString(katimeSyncActive, HandleBoolean(cd.Common.Protocol.TimeSyncActive));
                xw.WriteEndElement();//Protocol
                //write Archive
                xw.WriteStartElement(keArchive);
                xw.WriteAttributeString(kaisActive, HandleBoolean(cd.Common.Archive.IsActive));
                // These paths are written for other consumers of the file; Read ignores them and
                // rebuilds both from the registry.
                xw.WriteAttributeString(kapathToRingBuffer, cd.Common.Archive.PathToRingBuffer);
                xw.WriteAttributeString(kapathToPermanentBuffer, cd.Common.Archive.PathToPermanentBuffer);
                xw.WriteAttributeString(kapartDurationInMin, cd.Common.Archive.PartDurationInMin.ToString(ci));
               
                xw.WriteAttributeString(kapartsInRingBuffer, cd.Common.Archive.PartsInRingBuffer.ToString(ci));
                xw.WriteAttributeString(kabufferExtentsPerPart, cd.Common.Archive.BufferExtendsPerPart.ToString(ci));
                xw.WriteAttributeString(kapathToCSV, cd.Common.Archive.PathToCSV);
                xw.WriteAttributeString(kabufferExtendsEvents, cd.Common.Archive.BufferExtendsEvents.ToString(ci));
                // The cache table is written only when at least one row exists.
                if (cd.Common.Archive.NoOfMapRows >= 0)
                {
                    //write mapping table (read write)
                    xw.WriteStartElement(keCacheParameterTable);
                    for (short i = 0; i <= cd.Common.Archive.NoOfMapRows; ++i)
                    {
                        xw.WriteStartElement(keCache);
                        xw.WriteAttributeString(karepRate, cd.Common.Archive.CacheParameterTable[i].RepRate.ToString(ci));
                        xw.WriteAttributeString(kaduration, cd.Common.Archive.CacheParameterTable[i].Duration.ToString(ci));
                        xw.WriteEndElement();
                    }
                    xw.WriteEndElement();
                }
                xw.WriteEndElement();//Archive

                xw.WriteEndElement();//Common


                // Events, UnitTypes and Functions are always written, even when empty, because
                // their loops simply run zero times for a count of -1.
                xw.WriteStartElement(keEvents);
                xw.WriteStartElement(keTransition);
                xw.WriteAttributeString(kaappearing, cd.Evnts.TransitionAppearing);
                xw.WriteAttributeString(kadisappearing, cd.Evnts.TransitionDisappearing);
                xw.WriteEndElement();//Transition
                xw.WriteStartElement(keIncidentKeys);
                for (short i = 0; i <= cd.Evnts.NoIncidenceKeys; i++)
                {
                    xw.WriteStartElement(keIncidentKey);
                    xw.WriteAttributeString(kakey, cd.Evnts.Incidence[i].Key);
                    xw.WriteAttributeString(katext, cd.Evnts.Incidence[i].Text);
                    xw.WriteAttributeString(kaelementType, cd.Evnts.Incidence[i].ElementType);
                    xw.WriteAttributeString(kaaddition, cd.Evnts.Incidence[i].Addition);
                    xw.WriteEndElement();//IncidenceKey
                }
                xw.WriteEndElement();//IncidenceKeys
                xw.WriteEndElement();//Events

                // write UnitType
                xw.WriteStartElement(keUnitTypes);
                // Unit types come from the static UnitTypes arrays that ReadV200 fills; cd only
                // supplies their count.
                for (short i = 0; i <= cd.NoUnitTypes; i++)
                {
                    xw.WriteStartElement(keUnitType);
                    xw.WriteAttributeString(kaname, UnitTypes.Name[i]);
                    xw.WriteAttributeString(kaunit, UnitTypes.Unit[i]);
                    xw.WriteAttributeString(kaunitTypeID, UnitTypes.UnitTypeId[i].ToString(ci));
                    xw.WriteEndElement(); // UnitType
                }
                xw.WriteEndElement(); // UnitTypes

                // write Functions
                xw.WriteStartElement(keFunctions);
                for (short i = 0; i <= cd.NoFunctions; i++)
                {
                    xw.WriteStartElement(keFunction);
                    xw.WriteAttributeString(kafunctionID, cd.Functions[i].FunctionID.ToString(ci));
                    xw.WriteAttributeString(kadescription, cd.Functions[i].Description);
                    xw.WriteAttributeString(kaformula, cd.Functions[i].Formula);
                    xw.WriteAttributeString(kaoutType, cd.Functions[i].OutType.ToString());
                    xw.WriteAttributeString(karefUnitTypeID, cd.Functions[i].RefUnitTypeID.ToString(ci));
                    xw.WriteAttributeString(kainputCount, cd.Functions[i].InputCount.ToString(ci));
                    // Only the first InputCount in-type attributes are written. For example,
                    // InputCount 3 writes in1Type to in3Type, and ToType reads the other three
                    // back as NULL.
                    ushort Count = cd.Functions[i].InputCount;
                    if (Count > 0)
                    {
                        xw.WriteAttributeString(kain1Type, cd.Functions[i].InType[0].ToString());
                    }
                    if (Count > 1)
                    {
                        xw.WriteAttributeString(kain2Type, cd.Functions[i].InType[1].ToString());
                    }
                    if (Count > 2)
                    {
                        xw.WriteAttributeString(kain3Type, cd.Functions[i].InType[2].ToString());
                    }
                    if (Count > 3)
                    {
                        xw.WriteAttributeString(kain4Type, cd.Functions[i].InType[3].ToString());
                    }
                    if (Count > 4)
                    {
                        xw.WriteAttributeString(kain5Type, cd.Functions[i].InType[4].ToString());
                    }
                    if (Count > 5)
                    {
                        xw.WriteAttributeString(kain6Type, cd.Functions[i].InType[5].ToString());
                    }
                    xw.WriteEndElement();//Function
                }
                xw.WriteEndElement(); //Functions
                
                
                // write measurements V1.0 and V2.0
                if (cd.NoMeasurements >= 0)
                {
                    // MyContext is set before writing so that WriteLimitSet takes its values from
                    // cd.Measurements; later sections switch it to Calculation and
                    // ApplicationResults.
                    MyContext = Context.Measurement;
                    xw.WriteStartElement(keMeasurements);

                    String measType = "";
                    for (short i = 0; i <= cd.NoMeasurements; i++)
                    {
                        switch (cd.Measurements[i].Type)
                        {
                            case Measurement.MTypes.Phasor     :
                                measType = kePhasor;
                                break;
                            case Measurement.MTypes.Analog :
                                measType = keAnalog;
                               break;
                            case Measurement.MTypes.Digital:
                                measType = keDigital;
                                break;
                        }

                        xw.WriteStartElement(measType);
                        xw.WriteAttributeString(kaarchive, HandleBoolean(cd.Measurements[i].Archive));
                        xw.WriteAttributeString(kaid, cd.Measurements[i].ID.ToString(ci));
                        xw.WriteAttributeString(kaname, cd.Measurements[i].Name);
                        // Digital measurements get no refUnitTypeID or unitMultiplier, and reading
                        // them back yields 0 for both.
                        switch (cd.Measurements[i].Type)
                        {
                            case Measurement.MTypes.Phasor:
                            case Measurement.MTypes.Analog:
                            xw.WriteAttributeString(karefUnitTypeID, cd.Measurements[i].RefUnitTypeId.ToString(ci));
                                // HandleNullValue writes an empty attribute for multiplier 0, and
                                // ReadInt16 turns empty text back into 0. So 3 becomes "3" and
                                // reads as 3, while 0 becomes "" and reads as 0.
                                xw.WriteAttributeString(kaunitMultiplier, HandleNullValue(cd.Measurements[i].UnitMultiplier));
                            break;
                        }

                        if (cd.Measurements[i].hasLimit)
                        {
                            xw.WriteStartElement(keLimits);
                            // All six limit elements are written from fixed LimitIndex slots,
                            // High3 to Low3, whatever their isActive state.
                            WriteLimitSet(xw, cd, MyContext, keHigh3, i, (short)Limit.LimitIndex.HI3);
                            WriteLimitSet(xw, cd, MyContext, keHigh2, i, (short)Limit.LimitIndex.HI2);
                            WriteLimitSet(xw, cd, MyContext, keHigh1, i, (short)Limit.LimitIndex.HI1);
                            WriteLimitSet(xw, cd, MyContext, keLow1, i, (short)Limit.LimitIndex.LO1);
                            WriteLimitSet(xw, cd, MyContext, keLow2, i, (short)Limit.LimitIndex.LO2);
                            WriteLimitSet(xw, cd, MyContext, keLow3, i, (short)Limit.LimitIndex.LO3);
                            xw.WriteEndElement();//Limits
                        }

                        // Nominal is written only when UpdateHasNominal returns true; for
                        // calculations and results the stored hasNominal flag decides instead.
                        if (cd.Measurements[i].UpdateHasNominal())
                        {
                            xw.WriteStartElement(keNominal);
                            xw.WriteAttributeString(kaisActive, HandleBoolean(cd.Measurements[i].Nominal.isActive));
                            xw.WriteAttributeString(kavalue, cd.Measurements[i].Nominal.Value.ToString(ci));
                            xw.WriteEndElement();//Nominal
                        }

                        xw.WriteEndElement();//ij Measurement.kaType
                    }
                    xw.WriteEndElement();//Measurements
                }


                // write calculations
                MyContext = Context.Calculation;
                // CalculatedObjects is always written, because the power system state entry inside
                // it exists even when there are no calculations.
                xw.WriteStartElement(keCalculatedObjects);
                
                // The power system state is written first, as a CalculatedAnalog with cd.PSS.ID.
                // ReadV200 routes such an element to PSS only when its id is 0, and only an id
                // other than 0 creates a calculation.
                xw.WriteStartElement(keCalculatedAnalog);
                xw.WriteAttributeString(kaarchive, HandleBoolean(cd.PSS.Archive));
                xw.WriteAttributeString(kaid, cd.PSS.ID.ToString(ci));
                xw.WriteAttributeString(kaname, cd.PSS.Name);
                xw.WriteAttributeString(karefUnitTypeID, cd.PSS.RefUnitTypeID.ToString(ci));
                // PSS has no unit multiplier
                xw.WriteAttributeString(kaunitMultiplier, HandleNullValue(0));

                // write function
                xw.WriteStartElement(keFunction);
                xw.WriteAttributeString(kafactor, cd.PSS.FunctionFactor.ToString(ci));
                // The PSS entry's Function refers to the fixed function ID cPSSFunctionID. Its
                // operands carry a factor and a refID each, unlike the operands of ordinary
                // calculations.
                xw.WriteAttributeString(karefFunctionID, cPSSFunctionID.ToString(ci));
                for (int j = 0; j <= cd.PSS.NoOperands; j++)
                {
                    xw.WriteStartElement(keOperand);
                    xw.WriteAttributeString(kafactor, cd.PSS.Factor[j].ToString(ci));
                    xw.WriteAttributeString(karefID, cd.PSS.RefID[j].ToString(ci));
                    xw.WriteEndElement();//Operand
                }
                xw.WriteEndElement();//Function
                xw.WriteEndElement();//CalculatedAnalog
                
                // Ordinary calculations follow the PSS entry, each under the element name of its
                // type.
                if (cd.NoCalculations >= 0)
                {
                    String calcType = "";
                    for (short i = 0; i <= cd.NoCalculations; i++)
                    {
                        // V2.0 calculated Object Type has own tag
                        switch (cd.Calculations[i].Type)
                        {
                            case Calculation.CTypes.CalculatedPhasor:
                            {
                                calcType = keCalculatedPhasor;
                                break;
                            }
                            default: // a calculation whose unit (so its kind) is not chosen yet
                            case Calculation.CTypes.CalculatedAnalog:
                            {
                                 calcType = keCalculatedAnalog;
                                break;
                            }
                            case Calculation.CTypes.CalculatedDigital:
                            {
                                 calcType = keCalculatedDigital;
                                break;
                            }
                        }
                        xw.WriteStartElement(calcType);
                        xw.WriteAttributeString(kaarchive, HandleBoolean(cd.Calculations[i].Archive));
                        xw.WriteAttributeString(kaid, cd.Calculations[i].ID.ToString(ci));
                        xw.WriteAttributeString(kaname, cd.Calculations[i].Name);
                        xw.WriteAttributeString(karefUnitTypeID, cd.Calculations[i].RefUnitTypeId.ToString(ci));
                        // Calculations always write unit attributes, unlike digital measurements;
                        // a multiplier of 0 goes out as empty text.
                        xw.WriteAttributeString(kaunitMultiplier, HandleNullValue(cd.Calculations[i].UnitMultiplier));
                      
                        // write limits if any
                        if (cd.Calculations[i].hasLimit)
                        {
                            xw.WriteStartElement(keLimits);
                            WriteLimitSet(xw, cd, MyContext, keHigh3, i, (short)Limit.LimitIndex.HI3);
                            WriteLimitSet(xw, cd, MyContext, keHigh2, i, (short)Limit.LimitIndex.HI2);
                            WriteLimitSet(xw, cd, MyContext, keHigh1, i, (short)Limit.LimitIndex.HI1);
                            WriteLimitSet(xw, cd, MyContext, keLow1, i, (short)Limit.LimitIndex.LO1);
                            WriteLimitSet(xw, cd, MyContext, keLow2, i, (short)Limit.LimitIndex.LO2);
                            WriteLimitSet(xw, cd, MyContext, keLow3, i, (short)Limit.LimitIndex.LO3);
                            xw.WriteEndElement();//Limits
                        }

                        if (cd.Calculations[i].hasNominal)
                        {
                            xw.WriteStartElement(keNominal);
                            xw.WriteAttributeString(kaisActive, HandleBoolean(cd.Calculations[i].Nominal.isActive));
                            xw.WriteAttributeString(kavalue, cd.Calculations[i].Nominal.Value.ToString(ci));
                            xw.WriteEndElement();//Nominal
                        }

                        xw.WriteStartElement(keFunction);
                        xw.WriteAttributeString(kafactor, cd.Calculations[i].Factor.ToString(ci));
                        xw.WriteAttributeString(karefFunctionID, cd.Calculations[i].RefFunctionID.ToString(ci));
                        // One Operand per referenced ID. On reading, each Operand in Calculation
                        // context appends to RefID again, starting from index 0.
                        for (short j = 0; j <= cd.Calculations[i].NoRefIDs; j++)
                        {
                            xw.WriteStartElement(keOperand);
                            xw.WriteAttributeString(karefID, cd.Calculations[i].RefID[j].ToString(ci));
                            xw.WriteEndElement();//Operand
                        }
                        xw.WriteEndElement();//Function
                        xw.WriteEndElement();//CalculatedPhasor
                    }
                }
                xw.WriteEndElement(); //keCalculatedObjects
                

                // Application results are written like measurements, using their own context so
                // that WriteLimitSet reads cd.ApplicationResults.
                if (cd.NoApplicationResults >= 0)
                {
                    // write app results
                    MyContext = Context.ApplicationResults;
                    xw.WriteStartElement(keApplicationResults);
                    for (short i = 0; i <= cd.NoApplicationResults; i++)
                    {
                        String appType = "";
                        switch (cd.ApplicationResults[i].AType)
                        {
                            case ApplicationResult.ATypes.ApplicationPhasor:
                                appType = keApplicationPhasor;
                               break;
                            case ApplicationResult.ATypes.ApplicationAnalog:
                                appType = keApplicationAnalog;
                               break;
                            case ApplicationResult.ATypes.ApplicationDigital:
                                appType = keApplicationDigital;
                                break;
                        }

                        xw.WriteStartElement(appType);
                        xw.WriteAttributeString(kaarchive, HandleBoolean(cd.ApplicationResults[i].Archive));
                        xw.WriteAttributeString(kaid, cd.ApplicationResults[i].ID.ToString(ci));
                        xw.WriteAttributeString(kaname, cd.ApplicationResults[i].Name);

                        xw.WriteAttributeString(karefUnitTypeID, cd.ApplicationResults[i].RefUnitTypeId.ToString(ci));
                        xw.WriteAttributeString(kaunitMultiplier, HandleNullValue(cd.ApplicationResults[i].UnitMultiplier));
                        // write limits if any
                        if (cd.ApplicationResults[i].hasLimit)
                        {
                            xw.WriteStartElement(keLimits);
                            WriteLimitSet(xw, cd, MyContext, keHigh3, i, (short)Limit.LimitIndex.HI3);
                            WriteLimitSet(xw, cd, MyContext, keHigh2, i, (short)Limit.LimitIndex.HI2);
                            WriteLimitSet(xw, cd, MyContext, keHigh1, i, (short)Limit.LimitIndex.HI1);
                            WriteLimitSet(xw, cd, MyContext, keLow1, i, (short)Limit.LimitIndex.LO1);
                            WriteLimitSet(xw, cd, MyContext, keLow2, i, (short)Limit.LimitIndex.LO2);
                            WriteLimitSet(xw, cd, MyContext, keLow3, i, (short)Limit.LimitIndex.LO3);
                            xw.WriteEndElement();//Limits
                        }

                        // Nominal for ApplicationResult
                        if (cd.ApplicationResults[i].hasNominal)
                        {
                            xw.WriteStartElement(keNominal);
                            xw.WriteAttributeString(kaisActive, HandleBoolean(cd.ApplicationResults[i].Nominal.isActive));
                            xw.WriteAttributeString(kavalue, cd.ApplicationResults[i].Nominal.Value.ToString(ci));
                            xw.WriteEndElement();//Nominal
                        }
                        xw.WriteEndElement();//kaType
                    }
                    xw.WriteEndElement();//keApplicationResults
                }
                    
                
                // PowerSystemState comes after the calculated objects; when reading, it switches
                // to PSS context and overwrites PSS.ID with its refID.
                xw.WriteStartElement(kePowerSystemState);
                xw.WriteAttributeString(karefID, cd.PSS.ID.ToString(ci));
                xw.WriteAttributeString(kalimit, cd.PSS.Limit.ToString(ci));
                xw.WriteStartElement(keFactor1);
                xw.WriteAttributeString(kavalue, cd.PSS.Factor1.ToString(ci));
                xw.WriteEndElement();//Factor1
                xw.WriteStartElement(keFactor2);
                xw.WriteAttributeString(kavalue, cd.PSS.Factor2.ToString(ci));
                xw.WriteEndElement();//Factor2
                xw.WriteStartElement(keFactor3);
                xw.WriteAttributeString(kavalue, cd.PSS.Factor3.ToString(ci));
                xw.WriteEndElement();//Factor3
                xw.WriteEndElement();//PowerSystemState

                // Each nose curve's element name encodes its type, and ReadV200 sets the type from
                // that name.
                if (cd.NoNoseCurves >= 0)
                {
                    xw.WriteStartElement(keNoseCurves);
                    for (short i = 0; i <= cd.NoNoseCurves; ++i)
                    {
                        String type = "";
                        NoseCurve.NCType NCType = cd.NCs[i].Type;
                        switch (NCType)
                        {
                            case NoseCurve.NCType.NC1PMU:
                                {
                                    type = keNoseCurve1PMU;
                                    break;
                                }

                            case NoseCurve.NCType.NC2PMU:
                                {
                                    type = keNoseCurve2PMU;
                                    break;
                                }

                            // For any type other than 1-PMU or 2-PMU only a message is shown, and
                            // type stays empty.
                            default:
                                {
                                    ErrorInfoHandler.Show("unknown nose curve type" + NCType.ToString(), "XMLConfigHandler.Write");
                                    break;
                                }
                        }

                        xw.WriteStartElement(type);
                        xw.WriteAttributeString(kaid, cd.NCs[i].ID.ToString(ci));
                        // For a string, ToString with a format provider returns the string itself,
                        // so the name is written unchanged.
                        xw.WriteAttributeString(kaname, cd.NCs[i].Name.ToString(ci));
                        xw.WriteAttributeString(kamaxP, cd.NCs[i].Pmax.ToString(ci));
                        xw.WriteAttributeString(kamaxV, cd.NCs[i].Umax.ToString(ci));

                        xw.WriteStartElement(keVoltageIN);
                        xw.WriteAttributeString(karefID, cd.NCs[i].VIRefID.ToString(ci));
                        xw.WriteEndElement();//VoltageIN

                        xw.WriteStartElement(keCurrentIN);
                        xw.WriteAttributeString(karefID, cd.NCs[i].CIRefID.ToString(ci));
                        xw.WriteEndElement();//CurrentIN
                        // A 1-PMU curve gets line parameters, and a 2-PMU curve gets the OUT
                        // references instead.
                        switch (NCType)
                        {
                            case NoseCurve.NCType.NC1PMU: // 1 PMU
                            {
                                xw.WriteStartElement(keLine);
                                xw.WriteAttributeString(karOhm, cd.NCs[i].Line.ROhm.ToString(ci));
                                xw.WriteAttributeString(kaxOhm, cd.NCs[i].Line.XOhm.ToString(ci));
                                xw.WriteAttributeString(kabMicroSiemens, cd.NCs[i].Line.BMicroSiemens.ToString(ci));
                                xw.WriteAttributeString(kagMicroSiemens, cd.NCs[i].Line.GMicroSiemens.ToString(ci));
                                xw.WriteEndElement();//Line
                                break;
                            }

                            case NoseCurve.NCType.NC2PMU: // 2 PMU
                            {
                                xw.WriteStartElement(keVoltageOUT);
                                xw.WriteAttributeString(karefID, cd.NCs[i].VORefID.ToString(ci));
                                xw.WriteEndElement();//VoltageOUT

                                xw.WriteStartElement(keCurrentOUT);
                                xw.WriteAttributeString(karefID, cd.NCs[i].CORefID.ToString(ci));
                                xw.WriteEndElement();//CurrentOUT
                                break;
                            }
                        }
                        xw.WriteEndElement();//NoseCurve_...
                    }
                    xw.WriteEndElement();//NoseCurves
                }
                // Applications is written only when there is at least one ISD or one PSR, and each
                // group inside it only when it has entries.
                if (cd.NoISDs >= 0 || cd.NoPSRs >= 0)
                {
                    xw.WriteStartElement(keApplications);
                    if (cd.NoISDs >= 0)
                    {
                        xw.WriteStartElement(keISDs);
                        xw.WriteAttributeString(kaname, cd.ISDsName);
                        xw.WriteAttributeString(kaisdID, cd.ISDsID.ToString(ci));

                        for (short i = 0; i <= cd.NoISDs; ++i)
                        {
                            xw.WriteStartElement(keISD);
                            xw.WriteAttributeString(kaname, cd.ISDs[i].Name);
                            xw.WriteAttributeString(kaisdID, cd.ISDs[i].ID.ToString(ci));
                            xw.WriteAttributeString(kaisActive      , HandleBoolean(cd.ISDs[i].IsActive));
                            xw.WriteAttributeString(katimeout, cd.ISDs[i].Timeout.ToString(ci));

                            xw.WriteStartElement(keSites);
                            for (short j = 0; j <= cd.ISDs[i].NoSites; ++j)
                            {
                                xw.WriteStartElement(keSite);
                                xw.WriteAttributeString(kasiteID, cd.ISDs[i].Site[j].SiteID.ToString(ci));
                                xw.WriteAttributeString(kaisActive      , HandleBoolean(cd.ISDs[i].Site[j].IsActive));
                                xw.WriteEndElement(); //Site
                            }
                            xw.WriteEndElement(); //Sites

                            xw.WriteStartElement(keJobs);
                            for (short j = 0; j <= cd.ISDs[i].NoJobs; ++j)
                            {
                                xw.WriteStartElement(keJob);
                                // The job type goes out as the ISD.EType name, which ReadV200
                                // compares with Static and Dynamic.
                                xw.WriteAttributeString(katype, cd.ISDs[i].Job[j].Type.ToString());
                                xw.WriteAttributeString(kaisActive      , HandleBoolean(cd.ISDs[i].Job[j].IsActive));
                                xw.WriteStartElement(keInputs);
                                for (short k = 0; k <= cd.ISDs[i].Job[j].NoInputs; ++k)
                                {
                                    xw.WriteStartElement(keInput);
                                    xw.WriteAttributeString(karefSiteID, cd.ISDs[i].Job[j].Input[k].RefSiteID.ToString(ci));
                                    xw.WriteAttributeString(karefID, cd.ISDs[i].Job[j].Input[k].RefID.ToString(ci));
                                    xw.WriteEndElement(); //Input
                                }
                                xw.WriteEndElement(); //Inputs

                                xw.WriteStartElement(keFilter);
                                xw.WriteAttributeString(katimeConstant, cd.ISDs[i].Job[j].FilterTimeConstant.ToString(ci));
                                xw.WriteEndElement(); //Filter

                                xw.WriteStartElement(keLimits);
                                // ISD limits sit at Limits[0] (High1) and Limits[1] (High2), the
                                // slots GetLimitPosition gives in ISD context. Static jobs write
                                // both, dynamic jobs only High1.
                                switch (cd.ISDs[i].Job[j].Type)
                                {
                                    case ISD.EType.Static:
                                        {
                                            xw.WriteStartElement(keHigh2);
                                            xw.WriteAttributeString(kaisActive, HandleBoolean(cd.ISDs[i].Job[j].Limits[1].IsActive));
                                            xw.WriteAttributeString(kavalue, cd.ISDs[i].Job[j].Limits[1].Value.ToString(ci));
                                            xw.WriteEndElement(); //High2

                                            xw.WriteStartElement(keHigh1);
                                            xw.WriteAttributeString(kaisActive, HandleBoolean(cd.ISDs[i].Job[j].Limits[0].IsActive));
                                            xw.WriteAttributeString(kavalue, cd.ISDs[i].Job[j].Limits[0].Value.ToString(ci));
                                            xw.WriteEndElement(); //High1
                                            break;
                                        }

                                    case ISD.EType.Dynamic:
                                        {
                                            xw.WriteStartElement(keHigh1);
                                            xw.WriteAttributeString(kaisActive, HandleBoolean(cd.ISDs[i].Job[j].Limits[0].IsActive));
                                            xw.WriteAttributeString(kavalue, cd.ISDs[i].Job[j].Limits[0].Value.ToString(ci));
                                            xw.WriteEndElement(); //High1
                                            break;
                                        }

                                    default:
                                        {
                                            ErrorInfoHandler.Show("Unknown type " + cd.ISDs[i].Job[j].Type.ToString(), "XMLConfigHandler.XMLWriter");
                                            break;
                                        }
                                }
                                xw.WriteEndElement(); //Limits
                                xw.WriteEndElement(); //Job
                            }
                            xw.WriteEndElement(); //Jobs
                            xw.WriteEndElement(); //ISD
                        }
                        xw.WriteEndElement(); //ISDs
                    }

                    if (cd.NoPSRs >= 0)
                    {
                        xw.WriteStartElement(kePSRs);
                        xw.WriteAttributeString(kaname, cd.PSRsName);
                        xw.WriteAttributeString(kapsrID, cd.PSRsID.ToString(ci));
                        xw.WriteAttributeString(kaminResTimePSM, cd.PSRsMinTime.ToString(ci));
                        xw.WriteAttributeString(kamaxResTimePSM, cd.PSRsMaxTime.ToString(ci));

                        for (short i = 0; i <= cd.NoPSRs; ++i)
                        {
                            xw.WriteStartElement(kePSR);
                            xw.WriteAttributeString(kaname, cd.PSRs[i].Name);
                            xw.WriteAttributeString(kapsrID, cd.PSRs[i].PsrID.ToString(ci));
                            xw.WriteAttributeString(katimeoutInMs, cd.PSRs[i].Timeout.ToString(ci));
                            xw.WriteAttributeString(kaisEnabledISD, HandleBoolean(cd.PSRs[i].IsEnabledISD));
                            xw.WriteAttributeString(kaisActive      , HandleBoolean(cd.PSRs[i].IsActive));

                            xw.WriteStartElement(keJobs);
                            for (short j = 0; j <= cd.PSRs[i].NoJob; ++j)
                            {
                                xw.WriteStartElement(keJob);
                                xw.WriteAttributeString(kaname, cd.PSRs[i].Job[j].Name);
                                xw.WriteAttributeString(kapsrID, cd.PSRs[i].Job[j].PsrID.ToString(ci));
                                xw.WriteAttributeString(kaisUsingISD, HandleBoolean(cd.PSRs[i].Job[j].IsUsingISD));
                                xw.WriteAttributeString(kaisActive, HandleBoolean(cd.PSRs[i].Job[j].IsActive));
                                xw.WriteAttributeString(kajobMode, cd.PSRs[i].Job[j].JobMode.ToString());
                                xw.WriteAttributeString(kanoOfSamples, cd.PSRs[i].Job[j].BufferSamples.ToString(ci));
                                xw.WriteAttributeString(karepRate, cd.PSRs[i].Job[j].RepRate.ToString(ci));
                                // The first input group is written as Input1 and every later one
                                // as Input2; ReadV200 treats both the same.
                                for (short n = 0; n <= cd.PSRs[i].Job[j].NoInput; ++n)
                                {
                                    if (n == 0)
                                    {
                                        xw.WriteStartElement(keInput1);
                                    }
                                    else
                                    {
                                        xw.WriteStartElement(keInput2);
                                    }
                                    // Signal type and phase are written as enum names, which must
                                    // equal the kv texts that ReadV200 compares them with.
                                    xw.WriteAttributeString(kasignalType, cd.PSRs[i].Job[j].Input[n].SignalType.ToString());
                                    for (short k = 0; k <= cd.PSRs[i].Job[j].Input[n].NoInp; ++k)
                                    {
                                        xw.WriteStartElement(keInput);
                                        xw.WriteAttributeString(kaphase, cd.PSRs[i].Job[j].Input[n].Inp[k].Phase.ToString());
                                        xw.WriteAttributeString(karefID, cd.PSRs[i].Job[j].Input[n].Inp[k].RefID.ToString(ci));
                                        xw.WriteEndElement(); //Input
                                    }
                                    xw.WriteEndElement(); //Input2
                                }

                                // Each mode gets an Outputs wrapper. The reader ignores the
                                // wrapper and attaches each Output to the newest PSMode.
                                xw.WriteStartElement(kePSModes);
                                for (short l = 0; l <= cd.PSRs[i].Job[j].NoModes; ++l)
                                {
                                    xw.WriteStartElement(kePSMode);

                                    xw.WriteStartElement(keOutputs);
                                    for (short m = 0; m <= cd.PSRs[i].Job[j].PSModes[l].NoOutput; ++m)
                                    {
                                        xw.WriteStartElement(keOutput);
                                        xw.WriteAttributeString(kaphysType, cd.PSRs[i].Job[j].PSModes[l].Output[m].PhysType.ToString());
                                        xw.WriteAttributeString(karefID, cd.PSRs[i].Job[j].PSModes[l].Output[m].RefID.ToString(ci));
                                        xw.WriteEndElement(); //Output
                                    }
                                    xw.WriteEndElement(); //Outputs

                                    xw.WriteEndElement(); //PSMode
                                }
                                xw.WriteEndElement(); //PSModes

                                xw.WriteEndElement(); //Job
                            }
                            xw.WriteEndElement(); //Jobs

                            xw.WriteEndElement(); //PSR
                        }
                        xw.WriteEndElement(); //PSRs
                    }
                    xw.WriteEndElement(); //Applications
                }



                // The PDC server section is written last. After it MyContext stays PMUServer in
                // ReadV200, which is harmless because nothing follows.
                if (cd.NoPDCServers >= 0)
                {
                    xw.WriteStartElement(kePDCServers);
                    for (short iPDCSer = 0; iPDCSer <= cd.NoPDCServers; iPDCSer++)
                    {
                        xw.WriteStartElement(kePDCServer);
                        xw.WriteAttributeString(kalocalPort, cd.PDCServers[iPDCSer].localPort.ToString(ci));
                        // remotePort is written only for TCP, the same condition under which
                        // ReadV200 reads it.
                        if (cd.PDCServers[iPDCSer].CommType == PMUDev.eCommTypes.tcp.ToString())
                        {
                            xw.WriteAttributeString(karemotePort, cd.PDCServers[iPDCSer].remotePort.ToString(ci));
                        }
                        xw.WriteAttributeString(kalocalAddr, cd.PDCServers[iPDCSer].localAddr.ToString());
                        xw.WriteAttributeString(kapdcServerID, cd.PDCServers[iPDCSer].PDCServerID.ToString(ci));
                        xw.WriteAttributeString(kaname, cd.PDCServers[iPDCSer].name);
                        xw.WriteAttributeString(kapdcServerName, cd.PDCServers[iPDCSer].PDCServerName);
                        xw.WriteAttributeString(kainternalpdcServerID, cd.PDCServers[iPDCSer].internalPDCServerID.ToString());
                        xw.WriteAttributeString(karemoteAddr, cd.PDCServers[iPDCSer].remoteAddr.ToString());
                        xw.WriteAttributeString(kacommType, cd.PDCServers[iPDCSer].CommType);
                        xw.WriteAttributeString(karepRate, cd.PDCServers[iPDCSer].RepRate.ToString());
                        for (short iPMUSer = 0; iPMUSer <= cd.PDCServers[iPDCSer].NoPMUServers; iPMUSer++)
                        {
                            xw.WriteStartElement(kePMUServer);
                            xw.WriteAttributeString(kastationName, cd.PDCServers[iPDCSer].PMUServers[iPMUSer].stationName);
                            xw.WriteAttributeString(kapmuServerID, cd.PDCServers[iPDCSer].PMUServers[iPMUSer].PMUServerID.ToString(ci));
                            xw.WriteAttributeString(kafnom, cd.PDCServers[iPDCSer].PMUServers[iPMUSer].fnom.ToString(ci));

                            for (short iMC = 0; iMC <= cd.PDCServers[iPDCSer].PMUServers[iPMUSer].NoMeasurementChannels; iMC++)
                            {
                                // The element name is a ChannelGroup member name. Cartesian phasor
                                // types become Phasor and polar types Analog, so ReadV200's
                                // Phasor/Analog case sees them and restores the exact type from
                                // the type attribute.
                                switch (cd.PDCServers[iPDCSer].PMUServers[iPMUSer].PMUServerMCs[iMC].channelType)
                                {
                                     case ChannelType.PHASOR_CARTESIAN :
                                     case ChannelType.PHASOR_CARTESIAN_CURRENT :     
                                     case ChannelType.PHASOR_CARTESIAN_VOLTAGE :
                                        {
                                            xw.WriteStartElement(ChannelGroup.Phasor.ToString());
                                            break;
                                        }

                                    case  ChannelType.PHASOR_POLAR_CURRENT :
                                    case ChannelType.PHASOR_POLAR_VOLTAGE:
                                            {                                            
                                                xw.WriteStartElement(ChannelGroup.Analog.ToString());                    
                                                break;
                                            }

                                    case ChannelType.Freq:
                                        {
                                            xw.WriteStartElement(ChannelGroup.Freq.ToString());
                                            break;
                                        }

                                    case ChannelType.DFreq:
                                        {
                                            xw.WriteStartElement(ChannelGroup.DFreq.ToString());
                                            break;
                                        }

                                        case ChannelType.Digital :
                                        {
                                            xw.WriteStartElement(ChannelGroup.Digital.ToString());
                                            break;
                                        }
                                    // Any other channel type becomes an element named after
                                    // ChannelType.undefined, which matches no case in ReadV200 and
                                    // is skipped when reading.
                                    default:
                                        {
                                            xw.WriteStartElement(ChannelType.undefined.ToString());
                                            break;
                                        }
                                }

                                xw.WriteAttributeString(karefID, cd.PDCServers[iPDCSer].PMUServers[iPMUSer].PMUServerMCs[iMC].refID.ToString(ci));
                                // channelName is skipped for Freq and DFreq, matching the reader,
                                // which does not look for it on those elements.
                                if ((cd.PDCServers[iPDCSer].PMUServers[iPMUSer].PMUServerMCs[iMC].channelType != ChannelType.Freq) &&
                                    (cd.PDCServers[iPDCSer].PMUServers[iPMUSer].PMUServerMCs[iMC].channelType != ChannelType.DFreq))
                                {
                                    xw.WriteAttributeString(kaChannelName, cd.PDCServers[iPDCSer].PMUServers[iPMUSer].PMUServerMCs[iMC].ChannelName);
                                }
                                // The type attribute is written only for the five phasor kinds,
                                // the ones whose element name alone does not give the exact
                                // channel type.
                                switch (cd.PDCServers[iPDCSer].PMUServers[iPMUSer].PMUServerMCs[iMC].channelType)
                                {
                                    case ChannelType.PHASOR_CARTESIAN :
                                    case ChannelType.PHASOR_CARTESIAN_CURRENT :   
                                    case ChannelType.PHASOR_CARTESIAN_VOLTAGE :  
                                    case ChannelType.PHASOR_POLAR_CURRENT:
                                    case ChannelType.PHASOR_POLAR_VOLTAGE:
                                    {
                                        xw.WriteAttributeString(katype, cd.PDCServers[iPDCSer].PMUServers[iPMUSer].PMUServerMCs[iMC].channelType.ToString());
                                        break;
                                    }

                                }

                                // Substitute values are written only when their IsUsed flag is
                                // set; a missing attribute clears the flag again on reading.
                                if (cd.PDCServers[iPDCSer].PMUServers[iPMUSer].PMUServerMCs[iMC].ValueSubstAngleIsUsed)
                                {
                                    xw.WriteAttributeString(kaValueSubstAngle, cd.PDCServers[iPDCSer].PMUServers[iPMUSer].PMUServerMCs[iMC].ValueSubstAngle.ToString(ci));
                                }
                                if (cd.PDCServers[iPDCSer].PMUServers[iPMUSer].PMUServerMCs[iMC].ValueSubstMagnIsUsed)
                                {
                                    xw.WriteAttributeString(kaValueSubstMagn, cd.PDCServers[iPDCSer].PMUServers[iPMUSer].PMUServerMCs[iMC].ValueSubstMagn.ToString(ci));
                                }
                                if (cd.PDCServers[iPDCSer].PMUServers[iPMUSer].PMUServerMCs[iMC].ValueSubstIsUsed)
                                {
                                    xw.WriteAttributeString(kaValueSubst, cd.PDCServers[iPDCSer].PMUServers[iPMUSer].PMUServerMCs[iMC].ValueSubst.ToString(ci));
                                }
                                
                                xw.WriteEndElement();
                            }
                            xw.WriteEndElement();
                        }
                        xw.WriteEndElement();
                    }
                    xw.WriteEndElement(); //PDCServers
                }

                // Closing PDP_CONFIG and then the document; WriteEndDocument also closes any
                // elements still open.
                xw.WriteEndElement();//PDP_CONFIG
                xw.WriteEndDocument();
                // Close the handle to flush the buffer.
                xw.Flush();
                xw.Close();
            }
            catch (Exception e)
            {
                // Only the exception message is shown here, and the method reports failure with
                // false.
                ErrorInfoHandler.Show(" Severe Error in Write " + e.Message, " XMLConfigHandler ");             
                return false;
            }
            return true;
        }

        /// <summary>
        /// Validates a xml-file against a xsd-file and returns the
        /// exception if there is one
        /// </summary>
        /// <param name="xmlPath">path for the xml-file</param>
        /// <param name="xsdPath">path for the xsd-file</param>
        /// <returns>Null if the file is valid, otherwise returns ValidationInfo</returns>
        public ValidationInfo InfoValidate(string xmlPath, string xsdPath)
        {
            // Returns null for a valid file, or a ValidationInfo for the first schema violation,
            // which is also shown in a message box.
            ValidationInfo result = null;
            XmlReader xr = null;
            // Only XmlSchemaException is caught. A malformed document raises XmlException, and a
            // missing file raises an I/O exception, and both go on to the caller.
            try
            {
                // Local settings, separate from the field xrs, with schema validation switched on;
                // the Fragment and whitespace options of the field do not apply here.
                XmlReaderSettings xrs = new XmlReaderSettings();
                xrs.ValidationType = ValidationType.Schema;
                // Passing null as namespace takes the target namespace declared in the schema file
                // itself.
                xrs.Schemas.Add(null, xsdPath);
                xr = XmlReader.Create(xmlPath, xrs);
                // Validation happens while the reader moves through the file, so it is read to the
                // end with an empty loop; the first violation throws.
                while (xr.Read())
                {
                    ;
                }
                xr.Close();
                result = null;
             }
            catch(XmlSchemaException e)
            {
                // The reader may still be null if creating it or adding the schema threw.
                if (xr != null)
                {
                    xr.Close();
                }
                // The message carries the file and schema paths plus the line and position of the
                // violation, taken from the exception.
                result = new ValidationInfo(eValidationMsgType.Error, eValidationTopic.eProject, 
                    "Validation of " + xmlPath + " with Schema " + xsdPath + " causes exception by reading line " + e.LineNumber
                  + " position " + e.LinePosition + " : " + e.Message);
                MessageBox.Show(result.Message, "InfoValidate");
            }
            return result;
        }

        /// <summary>
        /// Validates a xml-file against a xsd-file 
        /// </summary>
        /// <param name="xmlPath"> path of the xml-file</param>
        /// <param name="xsdPath">path of the xsd file</param>
        /// <returns></returns>
        public bool Validate(string xmlPath, string xsdPath)
        {
            // Same check as InfoValidate, but it only returns true or false and shows nothing;
            // non-schema exceptions still reach the caller.
            bool result = false;
            XmlReader xr = null;
            try
            {
                XmlReaderSettings xrs = new XmlReaderSettings();
                xrs.ValidationType = ValidationType.Schema;
                xrs.Schemas.Add(null, xsdPath);
                xr = XmlReader.Create(xmlPath, xrs);
                while (xr.Read())
                {
                    ;
                }
                // Set only after the reader has reached the end without a schema exception.
                result = true;
                xr.Close();
             }
            catch(XmlSchemaException)
            {
                // The reader is closed on the failure path as well, so the file is released before
                // false is returned.
                if (xr != null)
                {
                    xr.Close();
                }
                result = false;
            }
            return result;
        }
        #endregion public methodes

        #region private methodes

        /// <summary>
        /// Search for Attribute Attribute, move to its Element, read the string
        /// </summary>
        /// <param name="xr"></param>
        /// <param name="Attribute"></param>
        /// <param name="Element"></param>
        /// <returns></returns>
        private String ReadString(XmlReader xr, String Element, String Attribute)
        {
            // Returns the attribute text, or empty text when Move finds neither the element nor
            // the attribute; callers cannot tell a missing attribute from an empty one.
            String result = "";

            if (Move(xr, Element, Attribute))
            {
                result = xr.ReadContentAsString();
            }
            return result;

        }

        /// <summary>
        /// Search for Attribute Attribute, move to its Element, read the Int16
        /// </summary>
        /// <param name="xr"></param>
        /// <param name="Attribute"></param>
        /// <param name="Element"></param>
        /// <returns></returns>
        private Int16 ReadInt16(XmlReader xr, String Element, String Attribute)
        {
            // Converts through decimal, so a fractional text is cut toward zero ("12.7" gives 12)
            // and a value outside -32768 to 32767 throws OverflowException. An absent attribute
            // gives 0.
            Int16 result = 0;

            if (Move(xr, Element, Attribute))
            {
                // Only non-empty attribute text is passed on to the decimal conversion; empty text
                // keeps the result at 0.
                if (xr.ReadContentAsString().Length != 0)
                {    // fix to catch the case there is no or no valid value;
                    result = (Int16)xr.ReadContentAsDecimal();
                    // this should resolve an issue with missing timeout values for PDCServer
                }
            }
            return result;
        }

        /// <summary>
        /// Search for Attribute Attribute, move to its Element, read the UInt16
        /// </summary>
        /// <param name="xr"></param>
        /// <param name="Element"></param>
        /// <param name="Attribute"></param>
        /// <returns></returns>
        private UInt16 ReadUInt16(XmlReader xr, String Element, String Attribute)
        {
            // Same pattern as ReadInt16 with the range 0 to 65535: "-1" or "70000" throws
            // OverflowException from the decimal conversion.
            UInt16 result = 0;

            if (Move(xr, Element, Attribute))
            {
                if (xr.ReadContentAsString().Length != 0)
                {    // fix to catch the case there is no or no valid value;
                    result = (UInt16)xr.ReadContentAsDecimal();
                    // this should resolve an issue with missing timeout values for PDCServer
                }
            }
            return result;
        }

        /// <summary>
        /// Search for Attribute Attribute, move to its Element, read the UInt32
        /// </summary>
        /// <param name="xr"></param>
        /// <param name="Attribute"></param>
        /// <param name="Element"></param>
        /// <returns></returns>
        private UInt32 ReadUInt32(XmlReader xr, String Element, String Attribute)
        {
            // Same pattern with the range 0 to 4294967295. IDs and refIDs are read this way, so an
            // absent ID reads as 0, the value that ReadV200 treats as the power system state on
            // calculated elements.
            UInt32 result = 0;

            if (Move(xr, Element, Attribute))
            {
                if (xr.ReadContentAsString().Length != 0)
                {    // fix to catch the case there is no valid value;
                    result = (UInt32)xr.ReadContentAsDecimal();
                }
            }
            return result;
        }

        /// <summary>
        /// Search for Attribute Attribute, move to its Element, read the Double
        /// </summary>
        /// <param name="xr"></param>
        /// <param name="Element"></param>
        /// <param name="Attribute"></param>
        /// <returns></returns>
        private Double ReadDouble(XmlReader xr, String Element, String Attribute)
        {
            // Unlike the integer readers, this one has no empty-text check. The text is parsed as
            // xs:double, which matches the invariant-culture text that Write produces with
            // ToString(ci).
            Double result = 0;

            if (Move(xr, Element, Attribute))
            {
                result = xr.ReadContentAsDouble();
            }
            return result;
        }

        /// <summary>
        /// Search for Attribute Attribute, move to its Element, read the Boolean
        /// </summary>
        /// <param name="xr"></param>
        /// <param name="Element"></param>
        /// <param name="Attribute"></param>
        /// <returns></returns>
        private Boolean ReadBoolean(XmlReader xr, String Element, String Attribute)
        {
            // The text is parsed as xs:boolean, so "true", "false", "1" and "0" are accepted; an
            // absent attribute gives false.
            Boolean result = false;

            if (Move(xr, Element, Attribute))
            {
                result = xr.ReadContentAsBoolean();
            }
            return result;
        }

        /// <summary>
        /// Moves xr to correct Element and corresponding Attribute
        /// </summary>
        /// <param name="xr"></param>
        /// <param name="Element"></param>
        /// <param name="Attribute"></param>
        /// <returns></returns>
        private static Boolean Move(XmlReader xr, String Element, String Attribute)
        {
            // Returns true with the reader positioned on the requested attribute, ready for a
            // ReadContentAs* call.
            Boolean result = false;

            // MoveToElement first returns from an attribute left by an earlier Read* call, so
            // several reads in a row on one element keep finding its attributes.
            xr.MoveToElement();
            // When the reader already stands on the named element, only its attributes are
            // searched and the reader never moves forward.
            if (xr.Name == Element)
            {
                if (xr.MoveToAttribute(Attribute))
                {
                    result = true;
                }
            }
            else
            {
                // Otherwise ReadToFollowing moves forward to the next element of that name, and
                // every node it passes is no longer seen by the caller's loop. If no such element
                // follows, the reader ends at the end of the file and Move returns false.
                if (xr.ReadToFollowing(Element))
                {
                    if (xr.MoveToAttribute(Attribute))
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Writes a limit-set to Xml 
        /// </summary>
        /// <param name="xw"></param>
        /// <param name="cd"></param>
        /// <param name="MyContext"></param>
        /// <param name="Element"></param>
        /// <param name="i"></param>
        /// <param name="idx"></param>
        private static void WriteLimitSet(XmlWriter xw, IConfigData cd, Context MyContext, string Element, Int16 i, Int16 idx)
        {
            // Always writes the element, with invariant-culture values. The context picks the
            // owner collection, and i and idx pick the owner and the LimitIndex slot.
            CultureInfo ci = CultureInfo.InvariantCulture;
            
            xw.WriteStartElement(Element);
 
            // In any context other than these three, the limit element is written with no
            // attributes.
            switch (MyContext)
            {
                case Context.Measurement:
                    xw.WriteAttributeString(kaisActive, HandleBoolean(cd.Measurements[i].Limit[idx].isActive));
                    xw.WriteAttributeString(kavalue, cd.Measurements[i].Limit[idx].Value.ToString(ci));
                    break;
                case Context.Calculation:
                    xw.WriteAttributeString(kaisActive, HandleBoolean(cd.Calculations[i].Limit[idx].isActive));
                    xw.WriteAttributeString(kavalue, cd.Calculations[i].Limit[idx].Value.ToString(ci));
                    break;
                case Context.ApplicationResults:
                    xw.WriteAttributeString(kaisActive, HandleBoolean(cd.ApplicationResults[i].Limit[idx].isActive));
                    xw.WriteAttributeString(kavalue, cd.ApplicationResults[i].Limit[idx].Value.ToString(ci));
                    break;
            }
        
            xw.WriteEndElement();
        }

        /// <summary>
        /// Return empty string for zero value, value otherwise
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string HandleNullValue(int value)
        {
            // Zero becomes empty text; any other value becomes its invariant digits, for example
            // -3 gives "-3".
            String result = "";
            if (value != 0)
            {
                result = value.ToString(CultureInfo.InvariantCulture);
            }
            return result;
        }
        /// <summary>
        /// return string true for boo == true, false otherwise
        /// </summary>
        /// <param name="boo"></param>
        /// <returns></returns>
        private static string HandleBoolean(bool boo)
        {
            // bool.ToString() would give "True" or "False", which xs:boolean does not accept; this
            // gives the lowercase forms that ReadContentAsBoolean reads.
            if (boo)
            {
                return "true";
            }
            else
                return "false";
        }

        /// <summary>
        /// Converts a string to a Func.EInOutType
        /// </summary>
        /// <param name="tstr"></param>
        /// <returns></returns>
        private static Func.EInOutType ToType(String tstr)
        {
            // Unknown or empty text gives NULL. The accepted texts equal the Func.EInOutType names
            // that Write emits via ToString, so function types survive a save and reload.
            Func.EInOutType res = Func.EInOutType.NULL;
            switch (tstr)
            {
                case "NULL":
                    res = Func.EInOutType.NULL;
                    break;
                case kePhasor:
                    res = Func.EInOutType.Phasor;
                    break;
                case "CPhasor":
                    res = Func.EInOutType.CPhasor;
                    break;
                case "VPhasor":
                    res = Func.EInOutType.VPhasor;
                    break;
                case keAnalog:
                    res = Func.EInOutType.Analog;
                    break;
                case keDigital:
                    res = Func.EInOutType.Digital;
                    break;
            }
            return res;
        }

        /// <summary>
        /// Store the values red from an xml file correctly in cd
        /// </summary>
        /// <param name="cd"></param>
        /// <param name="MyContext"></param>
        /// <param name="elemName"></param>
        /// <param name="isAct"></param>
        /// <param name="value"></param>
        /// <param name="job"></param>
        private static void StoreLimitSet(IConfigData cd, Context MyContext, string elemName, bool isAct, double value, int job)
        {
            // The position is computed first for every context. PSR, PSS and Functions drop the
            // pair, and contexts not listed, such as PDCServer and PMUServer, store nothing
            // either.
            Int16 pos = GetLimitPosition(MyContext, elemName);
            switch (MyContext)
            {
                case Context.PSR:
                    return;
                case Context.PSS:
                    return;
                case Context.Measurement:
                    cd.Measurements[cd.NoMeasurements].Limit[pos].isActive = isAct;
                    cd.Measurements[cd.NoMeasurements].Limit[pos].Value = value;
                    return;
                case Context.Calculation:
                    cd.Calculations[cd.NoCalculations].Limit[pos].isActive = isAct;
                    cd.Calculations[cd.NoCalculations].Limit[pos].Value = value;
                    return;
                case Context.ApplicationResults:
                    cd.ApplicationResults[cd.NoApplicationResults].Limit[pos].isActive = isAct;
                    cd.ApplicationResults[cd.NoApplicationResults].Limit[pos].Value = value;
                    return;
                // In ISD context the limit belongs to job number job of the newest ISD, and Used
                // marks the slot as given in the file.
                case Context.ISD:
                    cd.ISDs[cd.NoISDs].Job[job].Limits[pos].Used = true;
                    if (cd.ISDs[cd.NoISDs].Job[job].Type == ISD.EType.Dynamic)
                    {
                        cd.ISDs[cd.NoISDs].Job[job].Limits[pos].IsActive = true;
                    }
                    else
                    {
                        // Dynamic jobs always mark the slot active. In static jobs only High1
                        // (slot 0) keeps the file's isActive, while High2 (slot 1) is always
                        // active: isActive "false" on High1 gives false, the same on High2 gives
                        // true.
                        cd.ISDs[cd.NoISDs].Job[job].Limits[pos].IsActive = pos > 0 ? true : isAct;
                    }
                    cd.ISDs[cd.NoISDs].Job[job].Limits[pos].Value = value;
                    return;
                case Context.Functions:
                    return;
            }
        }

        /// <summary>
        /// Get the position of a Limit element
        /// </summary>
        /// <param name="MyContext"></param>
        /// <param name="elemName"></param>
        /// <returns></returns>
        private static Int16 GetLimitPosition(Context MyContext, string elemName)
        {
            // Maps a limit element name to its slot in the owner's limit array; 0 is the fallback.
            Int16 result = 0;
            switch (MyContext)
            {
                case Context.Measurement:
                case Context.Calculation:
                case Context.ApplicationResults:
                    if (elemName == keHigh3) { result = (Int16)Limit.LimitIndex.HI3; }
                    if (elemName == keHigh2) { result = (Int16)Limit.LimitIndex.HI2; }
                    if (elemName == keHigh1) { result = (Int16)Limit.LimitIndex.HI1; }
                    if (elemName == keLow1 ) { result = (Int16)Limit.LimitIndex.LO1; }
                    if (elemName == keLow2 ) { result = (Int16)Limit.LimitIndex.LO2; }
                    if (elemName == keLow3 ) { result = (Int16)Limit.LimitIndex.LO3; }
                    break;
                // ISD jobs use only two slots, High1 at 0 and High2 at 1. Any other name in ISD
                // context, and every name in other contexts, gives 0.
                case Context.ISD:
                    if (elemName == keHigh2) { result = 1; }
                    if (elemName == keHigh1) { result = 0; }
                    break;
            }

            return result;
        }

        #endregion private methodes
    }
}
