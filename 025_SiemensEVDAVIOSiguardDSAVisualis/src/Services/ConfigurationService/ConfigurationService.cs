/*
 * Loads an XML configuration file once at construction and keeps its root element in linqDoc;
 * every property and method below queries that tree again on each call, so results always reflect
 * the most recent load and nothing is cached. The file path comes from a "-xml:" command-line
 * argument or a built-in default, and its directory also locates the graphic configuration file.
 * Parse failures show a modal message box naming the faulty section and are then rethrown wrapped
 * in a general Exception. When a ConfigurationChanged event arrives, the file is re-read and the
 * full chart measurement list is published through UpdateAllMeasurements.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    using System.Windows.Forms;
    using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;

    /// <summary>
    /// Configuration reader behind IConfigurationService; it holds no parsed objects, only the
    /// loaded XML root, and builds fresh domain objects on every getter call.
    /// </summary>
    public class ConfigurationService : IConfigurationService
    {

        /// <summary>
        /// File name joined to ConfigPath by GetGeoConfigFiles, so the graphic configuration is
        /// expected beside the main configuration file.
        /// </summary>
        private const string GraphicConfigName = "GraphicConfig.xml";

        /// <summary>
        /// Root element of the last successfully loaded configuration; each getter reads it
        /// directly, and a reload replaces it as a whole.
        /// </summary>
        private XElement    linqDoc;
        private bool        suppressMessagebox;


        /// <summary>
        /// Runs on the UI thread as requested by ThreadOption.UserInterface; the reload must come
        /// first so the published list is built from the new tree rather than the old one.
        /// </summary>
        [EventSubscription("ConfigurationChanged", ThreadOption.UserInterface)]
        public void OnConfigurationChanged(object sender, EventArgs eventArgs)
        {
            ReadConfig();
            UpdateAllMeasurements(this, new DataEventArgs<List<IChartMeasurement>>(ChartMeasurementList));
        }
        /// <summary>
        /// Global publication scope lets any subscriber in the application receive the rebuilt
        /// measurement list after a reload.
        /// </summary>
        [EventPublication("UpdateAllMeasurements", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<List<IChartMeasurement>>> UpdateAllMeasurements;


        /// <summary>
        /// Absolute directory of the configuration file; it stays empty until ParseConfig finds the
        /// file on disk, and is only changed when the file exists.
        /// </summary>
        private string ConfigPath = "";

        /// <summary>
        /// Loads the configuration immediately, so a missing or malformed file surfaces as an
        /// exception from the constructor after the user has seen a message box.
        /// </summary>
        public ConfigurationService()
        {
            ReadConfig(); // read configuration file when system starts for the first time
        }

        /// <summary>
        /// Wraps ParseConfig and turns its failures into a user message plus a rethrown Exception
        /// whose inner exception is the original, so callers can still inspect the cause.
        /// </summary>
        private void ReadConfig()
        {
            try
            {
                ParseConfig();
            }
            catch(XmlException ex)
            {
                // Malformed XML is reported as a corrupted file rather than a missing one;
                // XmlException is not an IOException, so it escapes the retry loop in ParseConfig
                // on the first attempt.
                sendConfigfileCorruptedWarningMessage("file");
                string message = "Exception occurred during reading of PDP configuration file." +
                                 "\nXML config not readable!\n Stack: \n" + ex.StackTrace;
                throw new Exception(message, ex);
            }
            catch (FileNotFoundException ex)
            {
                sendConfigfileNotFoundWarningMessage();
                string message = "Exception occurred during reading of PDP configuration file." +
                                 "\nPlease check whether the Configuration file is available and start UI again!\n";
                throw new Exception(message, ex);
            }
            catch (Exception ex)
            {
                // Any other failure is reported with the same "not found" message box and text as
                // the FileNotFoundException case.
                sendConfigfileNotFoundWarningMessage();
                string message = "Exception occurred during reading of PDP configuration file." +
                                 "\nPlease check whether the Configuration file is available and start UI again!\n";
                throw new Exception(message, ex);
            }
        }

        /// <summary>
        /// Public, so it can be called without ReadConfig's message-box and wrapping behaviour; it
        /// leaves linqDoc unchanged when every load attempt fails.
        /// </summary>
        public void ParseConfig()
        {
            //Only with XML Argument (Useful for multiple PDP configurations)
            string path = "";
            // Scans every argument, including the executable path that GetCommandLineArgs returns
            // first; when several "-xml:" arguments are present the last one wins.
            foreach (var arg in Environment.GetCommandLineArgs())
            {
                if (arg.StartsWith("-xml:"))
                {
                    // Strips the five-character prefix and surrounding blanks, e.g. "-xml:
                    // D:\cfg\a.xml" becomes "D:\cfg\a.xml".
                    path = arg.Substring(5);
                    path = path.Trim();
                }
            }
            
            //Make sure we have a document
            if (path == "") path = "c:\\SIGUARD\\PDP_config.xml";
            // The existence check only controls ConfigPath; loading is attempted below whether or
            // not the file exists.
            if (File.Exists(path))
                ConfigPath = Path.GetDirectoryName(Path.GetFullPath(path));
            // Up to five load attempts; an IOException (which includes FileNotFoundException and
            // files locked by another process) causes a one-second pause before the next try, so a
            // missing file costs about five seconds.
            for (int i = 0; i < 5; i++)
            {
                try
                {
                    linqDoc = XElement.Load(path);
                    break;
                }
                catch (IOException)
                {
                    // Sleeps the calling thread, which during a ConfigurationChanged reload is the
                    // UI thread, so the interface is blocked while retrying.
                    System.Threading.Thread.Sleep(Convert.ToInt32(1000));
                }

                // Reached only when the fifth attempt also threw, because a successful load breaks
                // out of the loop before this check; the user is told the file was not found and
                // linqDoc keeps its previous value.
                if (i == 4)
                {
                    sendConfigfileNotFoundWarningMessage();
                }
            }
        }

        #region IConfigurationService Members

        /// <summary>
        /// Builds the power system state settings from the PowerSystemState element: its refID as
        /// the id and its limit parsed with en-US rules, so "0.95" reads as 0.95 whatever the
        /// machine culture.
        /// </summary>
        public IPSSData PSSConfig
        {
            get
            {
                XElement linqPSS;
                IEnumerable<IChartMeasurement> pssMeasurements;
                try
                {
                    linqPSS = linqDoc.Element("PowerSystemState");
                    PSSData pssdata = new PSSData
                                          {
                                              _id = Convert.ToInt32(linqPSS.Attribute(XName.Get("refID")).Value),
                                              _limit = Convert.ToDouble(linqPSS.Attribute(XName.Get("limit")).Value, CultureInfo.GetCultureInfo("en-US"))
                                          };
                    // Looks for CalculatedAnalog elements whose refUnitTypeID equals the PSS
                    // refID; the query is lazy and runs inside the try when Count and First
                    // enumerate it.
                    pssMeasurements = from meas in linqDoc.Descendants("CalculatedAnalog") 
                                      where pssdata.ID == Convert.ToInt32(meas.Attribute(XName.Get("refUnitTypeID")).Value)
                                      select new ChartMeasurement
                                                 {
                                                     _name = meas.Attribute(XName.Get("name")).Value
                                                 };

                    // The first matching calculated analog supplies the display name; with no
                    // match the name falls back to "PSS".
                    if (pssMeasurements != null && pssMeasurements.Count() > 0)
                        pssdata.Name = pssMeasurements.First().Name;
                    else
                        pssdata.Name = "PSS";

                    return pssdata;
                }
                catch (Exception ex)
                {
                    // Any missing element or attribute, or a non-numeric refID or limit, ends here
                    // and is reported as a corrupted PSS section.
                    sendConfigfileCorruptedWarningMessage("PSS configuration");
                    string message = "Exception occurred during reading of PDP configuration file." +
                                     "\nPSS config not readable!\n Stack: \n" + ex.StackTrace;
                    throw new Exception(message, ex);
                }
            }
        }

        /// <summary>
        /// Assembles all chart channels from six sources: measured and calculated analogs, phasors
        /// and digitals. Measured channels are tagged CLASS_A and calculated ones CLASS_B.
        /// </summary>
        public List<IChartMeasurement> ChartMeasurementList
        {
            get
            {
                XElement linqPss;
                IEnumerable<IChartMeasurement> realAngleDigMeasurements, realMagDigMeasurements, realSDigMeasurements, 
                                               calcAngleDigMeasurements, calcMagDigMeasurements, calcSdigMeasurements;
                List<IChartMeasurement> measurementList;
                try
                {
                    linqPss = linqDoc.Element("PowerSystemState");
                    PSSData pssdata = new PSSData
                                          {
                                              _id = Convert.ToInt32(linqPss.Attribute(XName.Get("refID")).Value)
                                          };

                    // Lazy unit type query that the analog and phasor queries re-enumerate for
                    // every measurement element, so each matching measurement receives its own
                    // UnitType instance.
                    var uts = from ut in linqDoc.Descendants("UnitType")
                              select new UnitType
                                         {
                                             Name = ut.Attribute(XName.Get("name")).Value,
                                             Unit = ut.Attribute(XName.Get("unit")).Value,
                                             Id = Convert.ToInt32(ut.Attribute(XName.Get("unitTypeID")).Value)
                                         };

                    // measurement analog
                    realMagDigMeasurements = (from meas in linqDoc.Descendants("Measurements").Descendants("Analog")
                                              from ut in uts
                                              where ut.Id == Convert.ToInt32(meas.Attribute(XName.Get("refUnitTypeID")).Value)
                                              select new ChartMeasurement
                                                         {
                                                             // Each analog pairs with every UnitType whose
                                                             // unitTypeID equals its refUnitTypeID: an analog
                                                             // with no matching unit type is dropped, and one
                                                             // matching two unit types with the same id appears
                                                             // twice.
                                                             _id = Convert.ToInt64(meas.Attribute(XName.Get("id")).Value),
                                                             _name = meas.Attribute(XName.Get("name")).Value,
                                                             _cType = SSIManagedLibrary.eChannelDataType.Analog,
                                                             _uType = ut,
                                                             _multiplier = meas.Attribute(XName.Get("unitMultiplier")).Value,
                                                             _cClass = eChannelDataClass.CLASS_A
                                                         }).ToList();

                    // measurement phasor
                    realAngleDigMeasurements = (from meas in linqDoc.Descendants("Measurements").Descendants("Phasor")
                                                from ut in uts
                                                where ut.Id == Convert.ToInt32(meas.Attribute(XName.Get("refUnitTypeID")).Value)
                                                select new ChartMeasurement
                                                           {
                                                               // Phasors follow the same unit type join and
                                                               // dropping rule as measured analogs.
                                                               _id = Convert.ToInt64(meas.Attribute(XName.Get("id")).Value),
                                                               _name = meas.Attribute(XName.Get("name")).Value,
                                                               _cType = SSIManagedLibrary.eChannelDataType.Phasor,
                                                               _uType = ut,
                                                               _multiplier = meas.Attribute(XName.Get("unitMultiplier")).Value,
                                                               _cClass = eChannelDataClass.CLASS_A
                                                           }).ToList();

                    // measurement digital
                    realSDigMeasurements = from meas in linqDoc.Descendants("Measurements").Descendants("Digital")
                                           select new ChartMeasurement
                                                      {
                                                          // Digital channels carry no unit type and an empty
                                                          // multiplier; this query stays lazy and is only
                                                          // evaluated by the final ToList inside the try, so
                                                          // its errors are still caught.
                                                          _id = Convert.ToInt64(meas.Attribute(XName.Get("id")).Value),
                                                          _name = meas.Attribute(XName.Get("name")).Value,
                                                          _cType = SSIManagedLibrary.eChannelDataType.Digital,
                                                          _uType = null,
                                                          _multiplier = "",
                                                          _cClass = eChannelDataClass.CLASS_A
                                                      };

                    // calculated analog
                    calcMagDigMeasurements = (from meas in linqDoc.Descendants("CalculatedObjects").Descendants("CalculatedAnalog")
                                              from ut in uts
                                              where ut.Id == Convert.ToInt32(meas.Attribute(XName.Get("refUnitTypeID")).Value)
                                              where Convert.ToInt64(meas.Attribute(XName.Get("id")).Value) != pssdata.ID
                                              select new ChartMeasurement
                                                         {
                                                             // Rows reaching this initializer have passed the
                                                             // filter that drops the calculated analog whose id
                                                             // equals the PSS refID, keeping the power system
                                                             // state value out of the chart channel list.
                                                             _id = Convert.ToInt64(meas.Attribute(XName.Get("id")).Value),
                                                             _name = meas.Attribute(XName.Get("name")).Value,
                                                             _cType = SSIManagedLibrary.eChannelDataType.Analog,
                                                             _uType = ut,
                                                             _multiplier = meas.Attribute(XName.Get("unitMultiplier")).Value,
                                                             _cClass = eChannelDataClass.CLASS_B
                                                         }).ToList();

                    // calculated phasor
                    calcAngleDigMeasurements = (from meas in linqDoc.Descendants("CalculatedObjects").Descendants("CalculatedPhasor")
                                                from ut in uts
                                                where ut.Id == Convert.ToInt64(meas.Attribute(XName.Get("refUnitTypeID")).Value)
                                                select new ChartMeasurement
                                                           {
                                                               // Calculated phasors join unit types the same way as
                                                               // calculated analogs, but no PSS id filter applies
                                                               // to them.
                                                               _id = Convert.ToInt64(meas.Attribute(XName.Get("id")).Value),
                                                               _name = meas.Attribute(XName.Get("name")).Value,
                                                               _cType = SSIManagedLibrary.eChannelDataType.Phasor,
                                                               _uType = ut,
                                                               _multiplier = meas.Attribute(XName.Get("unitMultiplier")).Value,
                                                               _cClass = eChannelDataClass.CLASS_B
                                                           }).ToList();

                    // calculated digital
                    calcSdigMeasurements = from meas in linqDoc.Descendants("CalculatedObjects").Descendants("CalculatedDigital")
                                           select new ChartMeasurement
                                                      {
                                                          // Calculated digitals, like measured digitals, have
                                                          // no unit type and an empty multiplier.
                                                          _id = Convert.ToInt64(meas.Attribute(XName.Get("id")).Value),
                                                          _name = meas.Attribute(XName.Get("name")).Value,
                                                          _cType = SSIManagedLibrary.eChannelDataType.Digital,
                                                          _uType = null,
                                                          _multiplier = "",
                                                          _cClass = eChannelDataClass.CLASS_B
                                                      };

                    // The resulting order is measured analogs, measured digitals, measured
                    // phasors, calculated analogs, calculated digitals, calculated phasors;
                    // consumers receive the channels in exactly this sequence.
                    measurementList = realMagDigMeasurements.Concat(realSDigMeasurements)
                        .Concat(realAngleDigMeasurements)
                        .Concat(calcMagDigMeasurements)
                        .Concat(calcSdigMeasurements)
                        .Concat(calcAngleDigMeasurements).ToList();

                    return measurementList;
                }
                catch (Exception ex)
                {
                    // Any missing attribute or non-numeric id in any of the six sections is
                    // reported as a corrupted channel configuration.
                    sendConfigfileCorruptedWarningMessage("Channel configuration");
                    string message = "Exception occurred during reading of PDP configuration file." +
                                     "\nChart measurement list not readable!\n";
                    throw new Exception(message, ex);
                }
            }
        }

        public List<INoseCurve> NoseCurveList
        {
            get
            {
                if (0 < linqDoc.Descendants("NoseCurves").Count())
                {
                    try
                    {
                        IEnumerable<INoseCurve> pmu2Nc, pmu1Nc;
                        List<INoseCurve> ncList;
                        pmu1Nc = (from nc in linqDoc.Descendants("NoseCurve1PMU")
                                  select new NoseCurveConfig
                                             {
                                                 // Single-PMU curves need VoltageIN, CurrentIN and
                                                 // Line children; all numbers use en-US parsing, so
                                                 // "0.05" for rOhm yields 0.05.
                                                 _noseCurveType = eNoseCurveType.NC_1PMU,
                                                 _noseCurveId = Convert.ToInt64(nc.Attribute(XName.Get("id")).Value),
                                                 _noseCurveName = nc.Attribute(XName.Get("name")).Value,
                                                 _maxPower = Convert.ToDouble(nc.Attribute(XName.Get("maxP")).Value, CultureInfo.GetCultureInfo("en-US")),
                                                 _maxVoltage = Convert.ToDouble(nc.Attribute(XName.Get("maxV")).Value, CultureInfo.GetCultureInfo("en-US")),
                                                 _voltageId = Convert.ToInt64(nc.Element(XName.Get("VoltageIN")).Attribute(XName.Get("refID")).Value),
                                                 _currentId = Convert.ToInt64(nc.Element(XName.Get("CurrentIN")).Attribute(XName.Get("refID")).Value),
                                                 _rOhm = Convert.ToDouble(nc.Element(XName.Get("Line")).Attribute(XName.Get("rOhm")).Value, CultureInfo.GetCultureInfo("en-US")),
                                                 _xOhm = Convert.ToDouble(nc.Element(XName.Get("Line")).Attribute(XName.Get("xOhm")).Value, CultureInfo.GetCultureInfo("en-US")),
                                                 _bMicroSiemens = Convert.ToDouble(nc.Element(XName.Get("Line")).Attribute(XName.Get("bMicroSiemens")).Value, CultureInfo.GetCultureInfo("en-US")),
                                                 _gMicroSiemens = Convert.ToDouble(nc.Element(XName.Get("Line")).Attribute(XName.Get("gMicroSiemens")).Value, CultureInfo.GetCultureInfo("en-US"))
                                             });
                        // Materialising here runs the single-PMU query inside the try, so a
                        // missing child element or attribute is caught and reported.
                        ncList = pmu1Nc.ToList();
                        pmu2Nc = from nc in linqDoc.Descendants("NoseCurve2PMU")
                                 select new NoseCurveConfig
                                            {
                                                // Two-PMU curves reference input and output voltage
                                                // and current channels instead of line parameters.
                                                _noseCurveType = eNoseCurveType.NC_2PMU,
                                                _noseCurveId = Convert.ToInt64(nc.Attribute(XName.Get("id")).Value),
                                                _noseCurveName = nc.Attribute(XName.Get("name")).Value,
                                                _maxPower = Convert.ToDouble(nc.Attribute(XName.Get("maxP")).Value, CultureInfo.GetCultureInfo("en-US")),
                                                _maxVoltage = Convert.ToDouble(nc.Attribute(XName.Get("maxV")).Value, CultureInfo.GetCultureInfo("en-US")),
                                                _voltage1Id = Convert.ToInt64(nc.Element(XName.Get("VoltageIN")).Attribute(XName.Get("refID")).Value),
                                                _voltage2Id = Convert.ToInt64(nc.Element(XName.Get("VoltageOUT")).Attribute(XName.Get("refID")).Value),
                                                _current1Id = Convert.ToInt64(nc.Element(XName.Get("CurrentIN")).Attribute(XName.Get("refID")).Value),
                                                _current2Id = Convert.ToInt64(nc.Element(XName.Get("CurrentOUT")).Attribute(XName.Get("refID")).Value)
                                            };
                        // Appended after the single-PMU curves, so list order is all NC_1PMU
                        // entries first.
                        ncList.AddRange(pmu2Nc.ToList());

                        return ncList;
                    }
                    catch (Exception ex)
                    {
                        sendConfigfileCorruptedWarningMessage("Nosecurve configuration");
                        string message = "Exception occurred during reading of PDP configuration file." +
                                         "\nNosecurve list not readable!\n";
                        // The message is also written to the console before the exception is
                        // rethrown.
                        System.Console.WriteLine(message);
                        throw new Exception(message, ex);
                    }
                }
                else
                {
                    return new List<INoseCurve>();
                }
            }
        }

        /// <summary>
        /// Lists every UnitType element with its name, unit and numeric unitTypeID; the ToList
        /// inside the try makes parse errors surface here.
        /// </summary>
        public List<IUnitType> UnitList
        {
            get
            {
                IEnumerable<IUnitType> unitTypeList;

                try
                {
                    unitTypeList = from ut in linqDoc.Descendants("UnitType")
                                   select new UnitType
                                              {
                                                  Name = ut.Attribute(XName.Get("name")).Value,
                                                  Unit = ut.Attribute(XName.Get("unit")).Value,
                                                  Id = Convert.ToInt32(ut.Attribute(XName.Get("unitTypeID")).Value)
                                              };

                    return unitTypeList.ToList();
                }
                catch (Exception ex)
                {
                    sendConfigfileCorruptedWarningMessage("Unit configuration");
                    string message = "Exception occurred during reading of PDP configuration file." +
                                     "\nUnit list not readable!\n";
                    throw new Exception(message, ex);
                }
            }
        }

        /// <summary>
        /// Returns an empty list when there is no Functions element; otherwise it builds each
        /// Function with its output channel type and one input channel type per declared input.
        /// </summary>
        public List<IFunction> FunctionList
        {
            get
            {
                if (0 < linqDoc.Descendants("Functions").Count())
                {
                    IEnumerable<XElement> funcSection = linqDoc.Descendants("Functions");

                    try
                    {
                        // Lazy unit type query, re-enumerated for every Function element in the
                        // join below.
                        var uts = from inputUt in linqDoc.Descendants("UnitType")
                                  select new UnitType
                                             {
                                                 Name = inputUt.Attribute(XName.Get("name")).Value,
                                                 Unit = inputUt.Attribute(XName.Get("unit")).Value,
                                                 Id = Convert.ToInt32(inputUt.Attribute(XName.Get("unitTypeID")).Value)
                                             };

                        // A function is kept only when its refUnitTypeID matches a unit type and
                        // its inputCount is above zero; functions with inputCount 0 or an unknown
                        // unit type are silently left out.
                        IEnumerable<IFunction> funcList = from func in funcSection.Descendants("Function")
                                                          from ut in uts
                                                          where ut.Id == Convert.ToInt32(func.Attribute(XName.Get("refUnitTypeID")).Value)
                                                          where 0 < Convert.ToInt32(func.Attribute(XName.Get("inputCount")).Value)
                                                          select new Function
                                                                     {
                                                                         // outType must exactly match an
                                                                         // eFunctionChannelDataType name for Enum.IsDefined
                                                                         // to accept it; any other value, including a
                                                                         // different letter case, becomes Any.
                                                                         _functionId = Convert.ToInt32(func.Attribute(XName.Get("functionID")).Value),
                                                                         _description = func.Attribute(XName.Get("description")).Value,
                                                                         _formula = func.Attribute(XName.Get("formula")).Value,
                                                                         _channelType =
                                                                          Enum.IsDefined(typeof(eFunctionChannelDataType),
                                                                                         func.Attribute(XName.Get("outType")).Value)
                                                                              ? (eFunctionChannelDataType)Enum.Parse(typeof(eFunctionChannelDataType),
                                                                                                                     func.Attribute(XName.Get("outType")).Value,
                                                                                                                     true)
                                                                              : eFunctionChannelDataType.Any,
                                                                         _unitType = ut,
                                                                         _inputCount = Convert.ToInt32(func.Attribute(XName.Get("inputCount")).Value)
                                                                     };
                        // Materialised so the per-function input types below are added to the same
                        // objects that are returned.
                        List<IFunction> functions = funcList.ToList();
                        foreach (IFunction func in functions)
                        {
                            // Re-finds the XML element by functionID; if several Function elements
                            // share an id, the attributes of all of them are collected.
                            IEnumerable<XElement> datasourceEle = from fu in funcSection.Descendants("Function")
                                                                  where Convert.ToInt32(fu.Attribute(XName.Get("functionID")).Value) == func.FunctionId
                                                                  select fu;
                            // Keeps attributes named "in…Type", such as in1Type or in2Type, as
                            // candidates for the input channel types.
                            IEnumerable<XAttribute> typeAttributes = from tp in datasourceEle.Attributes()
                                                                     where tp.Name.LocalName.StartsWith("in")
                                                                           & tp.Name.LocalName.EndsWith("Type")
                                                                     select tp;
                            // One entry is added per declared input, numbered from 1, e.g.
                            // inputCount 2 with only in1Type present gives [parsed in1Type value,
                            // Any].
                            for (int i = 1; i <= func.InputCount; i++)
                            {
                                bool valid = false;
                                foreach (XAttribute attr in typeAttributes)
                                {
                                    string typeName = attr.Name.LocalName;
                                    if (typeName == "in" + i + "Type")
                                    {
                                        // Unlike outType, this parse is case-sensitive and has no
                                        // IsDefined guard, so an unknown name throws
                                        // ArgumentException and the whole list is reported as
                                        // corrupted.
                                        eFunctionChannelDataType enumType = (eFunctionChannelDataType)Enum.Parse(typeof(eFunctionChannelDataType), attr.Value);
                                        func.FunctionChannelTypes.Add(enumType);
                                        valid = true;
                                        break;
                                    }
                                }
                                // A missing in{i}Type attribute defaults that input to Any, so
                                // FunctionChannelTypes always ends up with InputCount entries.
                                if (!valid)
                                    func.FunctionChannelTypes.Add(eFunctionChannelDataType.Any);
                            }
                        }

                        return functions;
                    }
                    catch (Exception ex)
                    {
                        sendConfigfileCorruptedWarningMessage("Function configuration");
                        string message = "Exception occurred during reading of PDP configuration file." +
                                         "\nFunction list not readable!\n";
                        throw new Exception(message, ex);
                    }
                }
                else
                {
                    return new List<IFunction>();
                }
            }
        }

        /// <summary>
        /// Returns a one-element list with the graphic configuration path; the file itself is not
        /// opened or checked here.
        /// </summary>
        public List<string> GetGeoConfigFiles()
        {
            try
            {
                // With ConfigPath still empty, Path.Combine yields just "GraphicConfig.xml", a
                // path relative to the current directory.
                return new List<string> { Path.Combine(ConfigPath, GraphicConfigName) };
            }
            catch (Exception ex)
            {
                sendConfigfileCorruptedWarningMessage("Geo data configuration");
                string message = "Exception occurred during reading of PDP configuration file." +
                                 "\nGeoConfig data not readable!\n";
                throw new Exception(message, ex);
            }
        }

        #endregion

        #region Limits

        /// <summary>
        /// Collects every limit defined under the measurement or calculated object with the given
        /// id, searching measured objects first and calculated objects second.
        /// </summary>
        public ILimits GetLimit(long measurementId)
        {
            LimitList limitList = new LimitList();
            string searchTag;

            try
            {
                // Pass 0 searches Measurements and pass 1 CalculatedObjects, so an id present in
                // both sections contributes limits from both.
                for (int analogCounter = 0; analogCounter < 2; analogCounter++)
                {
                    if (analogCounter == 0)
                        searchTag = "Measurements";
                    else
                        searchTag = "CalculatedObjects";

                    // Every direct child of these sections must carry a numeric id attribute; a
                    // child without one throws and the whole lookup is reported as a corrupted
                    // limit configuration.
                    IEnumerable<XElement> analogMeasurement = from meas in linqDoc.Descendants(searchTag).Elements()
                                                              where Convert.ToInt64(meas.Attribute(XName.Get("id")).Value) == measurementId
                                                              select meas;

                    // search for measurement or calculation analogs with given id
                    IEnumerable<XElement> hits = from limit in (from assignedLimit in analogMeasurement.Descendants("Limits").Elements()
                                                                select assignedLimit)
                                                 select limit;

                    // Each child of a Limits element becomes one LimitData, in document order.
                    foreach (XElement limit in hits)
                    {
                        LimitData ld;
                        string limitName = limit.Name.LocalName;
                        // Element names map to limit types by exact name; any name other than the
                        // five listed, not only "Low3", is treated as LOW_3.
                        if (limitName == "High3")
                            ld = new LimitData(eLimitType.HIGH_3);
                        else if (limitName == "High2")
                            ld = new LimitData(eLimitType.HIGH_2);
                        else if (limitName == "High1")
                            ld = new LimitData(eLimitType.HIGH_1);
                        else if (limitName == "Low1")
                            ld = new LimitData(eLimitType.LOW_1);
                        else if (limitName == "Low2")
                            ld = new LimitData(eLimitType.LOW_2);
                        else
                            ld = new LimitData(eLimitType.LOW_3);

                        // isActive accepts "true" or "false" in any letter case; a value such as
                        // "1" throws FormatException and ends in the catch below.
                        ld.Enabled = Convert.ToBoolean(limit.Attribute(XName.Get("isActive")).Value);
                        ld.Value = Convert.ToDouble(limit.Attribute(XName.Get("value")).Value, CultureInfo.GetCultureInfo("en-US"));
                        limitList.Limits.Add(ld);
                    };
                }
            }
            catch (Exception ex)
            {
                sendConfigfileCorruptedWarningMessage("Limit configuration");
                string message = "Exception occurred during reading of PDP configuration file." +
                                 "\nMeasurement limits not readable!\n";
                throw new Exception(message, ex);
            }
            // An id with no match returns an empty LimitList rather than null.
            return limitList;
        }

        #endregion

        #region GetCommonData

        /// <summary>
        /// Reads the connection settings from the first PDP element: its ipAddress string and
        /// numeric port.
        /// </summary>
        public ICommonData GetCommonData
        {
            get
            {
                IEnumerable<ICommonData> commonDataList;

                try
                {
                    // Lazy query, so the two ElementAt calls below each run it again and build
                    // fresh CommonData objects.
                    commonDataList = from ut in linqDoc.Descendants("PDP")
                                     select new CommonData
                                                {
                                                    _pdpIpAddress = ut.Attribute(XName.Get("ipAddress")).Value,
                                                    _pdpPort = Convert.ToInt32(ut.Attribute(XName.Get("port")).Value)
                                                };

                    // With no PDP element ElementAt(0) throws ArgumentOutOfRangeException, which
                    // is caught and reported as corrupted common data.
                    return new CommonData
                               {
                                   _pdpIpAddress = commonDataList.ElementAt(0).PdpIpAddress,
                                   _pdpPort = commonDataList.ElementAt(0).PdpPort
                               };
                }
                catch (Exception ex)
                {
                    sendConfigfileCorruptedWarningMessage("common data configuration");
                    string message = "Exception occurred during reading of PDP configuration file." +
                                     "\nCommon data (PDP and Archive) not readable!\n";
                    throw new Exception(message, ex);
                }
            }
        }

        #endregion

        #region Aggregationlevel-Names

        /// <summary>
        /// Maps each ISD element's isdID to its name; there is no try block, so errors reach the
        /// caller without a message box.
        /// </summary>
        public Dictionary<long, string> IsdNames
        {
            get
            {
                // A missing isdID becomes key 0 and a missing name becomes a null value.
                var results = linqDoc.Descendants("ISD").Select(isdItem => new {ID = (long?)isdItem.Attribute("isdID") ?? 0L, Name = (string) isdItem.Attribute("name")});
                // ToDictionary throws ArgumentException on duplicate keys, so two ISD elements
                // with the same id, or two without any id, make this getter fail.
                Dictionary<long, string> isdDict = results.ToDictionary(pair => pair.ID, pair => pair.Name);
                return isdDict;
            }
        }

        public Dictionary<long, string> PmuDeviceNames
        {
            get
            {
                // The explicit long cast throws when pmuDeviceID is missing, unlike the ISD case
                // which falls back to 0.
                var results = linqDoc.Descendants("PMUDevice").Select(pmuDeviceItem => new
                                                                                           {
                                                                                               ID = (long)pmuDeviceItem.Attribute("pmuDeviceID"),
                                                                                               Name = (string) pmuDeviceItem.Attribute("name")
                                                                                           });
                Dictionary<long, string> pmuDeviceDict = results.ToDictionary(pair => pair.ID, pair => pair.Name);
                return pmuDeviceDict;
            }
        }

        public Dictionary<long, string> PmuNames
        {
            get
            {
                // Same shape as PmuDeviceNames: a missing pmuID throws, and duplicate ids make
                // ToDictionary throw ArgumentException.
                var results = linqDoc.Descendants("PMU").Select(pmuItem => new { ID = (long)pmuItem.Attribute("pmuID"), Name = (string)pmuItem.Attribute("name") });
                Dictionary<long, string> pmuDict = results.ToDictionary(pair => pair.ID, pair => pair.Name);
                return pmuDict;
            }
        }

        #endregion

        #region EventList
        
        /// <summary>
        /// Parses every IncidentKey element into an event, first strictly and then, if any key or
        /// element type name is unknown, leniently.
        /// </summary>
        public List<IEvent> EventList
        {
            get
            {
                List<IEvent> evtList;
                try
                {
                    IEnumerable<XElement> evtConfigList = linqDoc.Descendants("IncidentKey");
                    // Enum.Parse throws ArgumentException on an undefined name, which abandons the
                    // whole strict pass rather than just the faulty entry.
                    evtList = (evtConfigList.Select(ParseEvent)).ToList();
                }
                catch (ArgumentException)
                {
                    IEnumerable<XElement> evtConfigList = linqDoc.Descendants("IncidentKey");
                    // The lenient pass reparses all entries, mapping unknown names to Invalid or
                    // eNoElem, so one bad entry does not remove the others; a missing key or
                    // elementType attribute still throws here.
                    evtList = (evtConfigList.Select(ParseEventLenient)).ToList();
                }

                return evtList;
            }
        }

        /// <summary>
        /// Indexes events by element type and incident key; each entry holds a two-element array of
        /// text and additional text.
        /// </summary>
        public IDoubleKeyDictionary<eEventElement, eEventIncidence, string[]> EventDict
        {
            get
            {
                DoubleKeyDictionary<eEventElement, eEventIncidence, string[]> dict = new DoubleKeyDictionary<eEventElement, eEventIncidence, string[]>();

                foreach (IEvent evt in EventList)
                {
                    // EventList is evaluated once per access of this property, reparsing all
                    // IncidentKey elements each time.
                    dict.Add(evt.ElementType, evt.IncidentKey, new string[2] {evt.Text, evt.AddText});
                }
                return dict;
            }
        }

        /// <summary>
        /// Reads the first Transition element's appearing and disappearing attributes, each parsed
        /// case-insensitively to an eEventTransition and stored with its original text.
        /// </summary>
        public Dictionary<eEventTransition, string> EventTransition
        {
            get
            {
                Dictionary<eEventTransition, string> evtTransitionDict = new Dictionary<eEventTransition, string>();
                try
                {
                    // This variable takes the "appearing" attribute; First throws
                    // InvalidOperationException when no Transition element exists, which leads to
                    // the empty dictionary below.
                    IEventTransition disappearTransition = (from evtTransition in linqDoc.Descendants("Transition")
                                                            select new EventTransition
                                                                       {
                                                                           Transition =
                                                                               (eEventTransition)Enum.Parse(typeof(eEventTransition), (string)evtTransition.Attribute("appearing"), true),
                                                                           Text = (string)evtTransition.Attribute("appearing")
                                                                       }).First();
                    // This variable takes the "disappearing" attribute of the same first
                    // Transition element.
                    IEventTransition appearTransition = (from evtTransition in linqDoc.Descendants("Transition")
                                                         select new EventTransition
                                                                    {
                                                                        Transition = (eEventTransition)Enum.Parse(typeof(eEventTransition), (string)evtTransition.Attribute("disappearing"), true),
                                                                        Text = (string)evtTransition.Attribute("disappearing")
                                                                    }).First();

                    // If both attributes parse to the same enum value, the second Add throws
                    // ArgumentException, which is not caught here.
                    evtTransitionDict.Add(disappearTransition.Transition, disappearTransition.Text);
                    evtTransitionDict.Add(appearTransition.Transition, appearTransition.Text);
                }
                catch (InvalidOperationException)
                {
                }
                // An empty dictionary means the document had no Transition element.
                return evtTransitionDict;
            }
        }
        
        #endregion

        #region Helpers

        /// <summary>
        /// Shows a modal error box and blocks until the user confirms, so it holds up the
        /// constructor or reload that triggered it.
        /// </summary>
        private void sendConfigfileNotFoundWarningMessage()
        {
            string text = "PDP configuration file was not found." +
                          "\nPlease check directory path and file!";
            string caption = "SIGUARD PDP UI";
            MessageBoxButtons buttons = MessageBoxButtons.OK;
            MessageBoxIcon icon = MessageBoxIcon.Hand;
            MessageBox.Show(text, caption, buttons, icon);
        }

        /// <summary>
        /// Same modal box, with the name of the section that failed to parse inserted into the
        /// text.
        /// </summary>
        private void sendConfigfileCorruptedWarningMessage(string corruptedNode)
        {
            string text = "PDP configuration file seems to be corrupted.\nPlease check " + corruptedNode + "!";
            string caption = "SIGUARD PDP UI";
            MessageBoxButtons buttons = MessageBoxButtons.OK;
            MessageBoxIcon icon = MessageBoxIcon.Hand;
            MessageBox.Show(text, caption, buttons, icon);
        }

        #endregion

        /// <summary>
        /// Raises UpdateAllMeasurements only when at least one handler is attached.
        /// </summary>
        protected virtual void OnUpdateAllMeasurements(DataEventArgs<List<IChartMeasurement>> eventArgs)
        {
            if (UpdateAllMeasurements != null)
                UpdateAllMeasurements(this, eventArgs);
        }

        /// <summary>
        /// Strict parse: key and elementType must be exact enum names, otherwise Enum.Parse throws
        /// ArgumentException and EventList switches to the lenient parser; text and addition may be
        /// absent and then become null.
        /// </summary>
        private static IEvent ParseEvent(XElement evt)
        {
            return new Event
                       {
                           IncidentKey = (eEventIncidence) Enum.Parse(typeof (eEventIncidence), evt.Attribute("key").Value),
                           ElementType = (eEventElement) Enum.Parse(typeof (eEventElement), evt.Attribute("elementType").Value),
                           Text = (string) evt.Attribute("text"),
                           AddText = (string) evt.Attribute("addition")
                       };
        }

        /// <summary>
        /// Lenient parse: an undefined key becomes eEventIncidence.Invalid and an undefined element
        /// type becomes eEventElement.eNoElem, while missing text attributes still become null.
        /// </summary>
        private static IEvent ParseEventLenient(XElement evt)
        {
            return new Event
                       {
                           IncidentKey = !Enum.IsDefined(typeof (eEventIncidence), evt.Attribute("key").Value)
                                             ? eEventIncidence.Invalid
                                             : (eEventIncidence) Enum.Parse(typeof (eEventIncidence), evt.Attribute("key").Value),
                           ElementType = !Enum.IsDefined(typeof (eEventElement), evt.Attribute("elementType").Value)
                                             ? eEventElement.eNoElem
                                             : (eEventElement) Enum.Parse(typeof (eEventElement), evt.Attribute("elementType").Value),
                           Text = (string) evt.Attribute("text"),
                           AddText = (string) evt.Attribute("addition")
                       };
        }
    }
}
