/*
 * Loads a simulation description file into static tables that the rest of the program reads.
 * ReadFile makes three passes over one reader. The first two non-empty lines fill SettingsDict by
 * matching header names to their positions. The next two lines build the ordered column list in
 * DataList. Every later non-empty line becomes one SimValue array appended to SimulationData. All
 * text is trimmed and upper-cased before parsing, so stored names and values are upper case. Each
 * call rebuilds SettingsDict, and once the file opens it also rebuilds DataList and
 * SimulationData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// All parsed state is static, so only one loaded file exists at a time. A missing file or a
    /// failed read leaves DataList and SimulationData as the previous call or the partial read left
    /// them.
    /// </summary>
    class CSVData
    {
        //the name of your file
        const string FILE_NAME = "MyFile.txt";
        /// <summary>
        /// Delimiter set used for every split. The settings pass removes the colon first, so a
        /// settings value such as the ID 123:123 stays one token, while header and data lines also
        /// split on it.
        /// </summary>
        private static string splitter = ";:,";

        // File format: ";:,"
        //SETTINGS: 
        //NAME;ID;IPADDR;PORT;IPTYPE;TIMEBASE;FNOM;REPRATE
        //XXX;123:123;203.0.113.1;7777;DDL;120;50;30
        //;;stringvalue;integervalue;(I/D/L/A/H)(DataTypes);float;50/60(Hz);float(if 0 then just real-time)
        //DATA:
        //DIGITAL;ANALOG:FREQUENCY,RATE_OF_CHANGE_OF_FREQUENCY;VOLTAGE:angle,magnitude,RECTANGULAR:angle,magnitude;STATUS
        //bool;angle=float32,magnitude=float32,freq=float32,rocof=float32;angle=float32,rect_real=float32;8*bool

        //time-data can be of value TIME, DIGITAL, ANALOG, FREQUENCY, ROCOF, VOLTAGE_POLAR, VOLTAGE_RECTANGULAR or STATUS
        //time-data should be something like:
        //48;0,1,49.79,0.2,1,12;0,0,0,0,0,1,0,1,0,0,0,0,1,0,1;

        //variable containing settings, keys is "NAME", "ID", "IPADDR", "PORT", "IPTYPE", "TIMEBASE", "FNOM", "REPRATE"
        //values can be e.g. for ID; "Index:2"
        public static Dictionary<string, string> SettingsDict = new Dictionary<string, string>();
        //variable containing the data columns, keyed by column name in the order they appear in the file
        private static Dictionary<string, SimValue> DataDict = new Dictionary<string, SimValue>();
        //list containing the data columns in the order they appear in the file
        public static List<SimValue> DataList = new List<SimValue>();
        //list containing the all data controlling a simulator entry
        //the time stamp is the value in the first entry in each block
        public static List<SimValue[]> SimulationData;


        public static void ReadFile (string args)
        {
            // Rebuilt on every call before the existence check, so a missing file still leaves all
            // eight keys present with empty values.
            SettingsDict = new Dictionary<string, string>();
            SettingsDict.Add("NAME", "");
            SettingsDict.Add("ID", "");
            SettingsDict.Add("IPADDR", "");
            SettingsDict.Add("PORT", "");
            SettingsDict.Add("IPTYPE", "");
            SettingsDict.Add("TIMEBASE", "");
            SettingsDict.Add("FNOM", "");
            SettingsDict.Add("REPRATE", "");
            // A missing file only produces the console message; DataDict, DataList and
            // SimulationData keep whatever the previous call left.
            if (!File.Exists(args))
            {
                Console.WriteLine("{0} does not exist.", args);
                return;
            }
            try
            {
                // Open the file
                using (StreamReader sr = File.OpenText(args))
                {
                    string s;
                    int linenum = 0;
                    //first run settings
                    while (linenum < 2 && (s = sr.ReadLine()) != null)
                    {
                        s = s.Trim();
                        s = s.ToUpper();
                        if (s.Length > 0)
                        {
                            linenum = linenum + 1;
                            // Tokens are numbered from 1 by i, and that position links a header
                            // name to its value on the next line.
                            string[] tmp = s.Split(splitter.Replace(":", "").ToCharArray());
                            int i = 0;
                            foreach (string tmps in tmp)
                            {
                                i = i + 1;
                                // Header line: a known key records its column as Index:n, and
                                // unknown names are ignored. A key absent from the header stays
                                // empty. With NAME;ID;IPADDR the three keys become Index:1,
                                // Index:2 and Index:3.
                                if (linenum == 1)
                                {
                                    if (SettingsDict.ContainsKey(tmps))
                                    {
                                        SettingsDict[tmps] = "Index:" + i.ToString();
                                    }
                                }
                                // Value line: the token in column n goes to whichever key holds
                                // Index:n, so with the header above the second token 123:123 lands
                                // in ID. Columns with no matching key are dropped.
                                if (linenum == 2)
                                {
                                    string t2find = "Index:" + i.ToString();
                                    string tfound = "";
                                    foreach (var entry in SettingsDict)
                                    {
                                        if (entry.Value == t2find)
                                        {
                                            tfound = entry.Key;
                                            break;
                                        }
                                    }
                                    if (tfound.Length > 0) SettingsDict[tfound] = tmps;
                                }
                            }
                        }
                    }
                    //then run and establish column indexes
                    DataDict = new Dictionary<string, SimValue>();
                    DataList = new List<SimValue>();
                    // Reads the next two non-empty lines: the column-name line (linenum 3) and the
                    // column-type line (linenum 4).
                    while (linenum < 4 && (s = sr.ReadLine()) != null)
                    {
                        s = s.Trim();
                        s = s.ToUpper();
                        if (s.Length > 0)
                        {
                            linenum = linenum + 1;
                            string[] tmp = s.Split(splitter.ToCharArray());
                            int i = 0;
                            int inc = 0;
                            int incdigi = 0;
                            foreach (string tmps in tmp)
                            {
                                i = i + 1;
                                if (linenum == 3)
                                {
                                    // Column names are dictionary keys, so a name repeated on the
                                    // name line is stored once and marked type 2, a two-value
                                    // column. The first token becomes the type 99 time column and
                                    // every other new name is type 1.
                                    if (DataDict.ContainsKey(tmps))
                                    {
                                        DataDict[tmps].type = 2;
                                    } else
                                    {
                                        SimValue svtmp = new SimValue();
                                        if (i == 1)
                                        {
                                            svtmp.type = 99;
                                        }
                                        else
                                        {
                                            svtmp.type = 1;
                                        }
                                        svtmp.name = tmps;
                                        DataDict.Add(tmps, svtmp);
                                    }
                                } else
                                {
                                    //dependant on linenum, if 3 then digital or analog name list, else digital or analog name type list
                                    i = i + 1;
                                    // The second increment above makes i at least 2 here, so every
                                    // token is matched to the column at position inc, starting
                                    // with the time column at position 0.
                                    if (i == 1)
                                    {
                                        inc = inc + 1;
                                    }
                                    else if (DataDict.ElementAt(inc).Value.type == 2)
                                    {
                                        // A type 2 column consumes two tokens: the first sets its
                                        // type text t, and the second is passed over while moving
                                        // to the next column. Example: names
                                        // TIME;FREQUENCY;VOLTAGE,VOLTAGE with types
                                        // T;ANALOG;POLAR,X give TIME.t=T, FREQUENCY.t=ANALOG and
                                        // VOLTAGE.t=POLAR.
                                        if (incdigi == 0)
                                        {
                                            DataDict.ElementAt(inc).Value.t = tmps;
                                            incdigi = incdigi + 1;
                                        }
                                        else
                                        {
                                            incdigi = 0;
                                            inc = inc + 1;
                                        }
                                    }
                                    else
                                    {
                                        // Other columns take one token each. A type line with more
                                        // tokens than columns makes ElementAt throw, which ends
                                        // the read through the catch below.
                                        DataDict.ElementAt(inc).Value.t = tmps;
                                        inc = inc + 1;
                                    }
                                        
                                }
                            }
                        }
                    }
                    // Column positions come from the dictionary's enumeration order, and DataList
                    // fixes that order so the data pass can index columns by position. A column
                    // typed DIGITAL becomes type 8, even if it was a two-value column.
                    for (int i = 0; i < DataDict.Count; i++)
                    {
                        if (DataDict.ElementAt(i).Value.t == "DIGITAL")
                        {
                            DataDict.ElementAt(i).Value.type = 8;
                        } 
                        DataList.Add(DataDict.ElementAt(i).Value);
                    }
                    //then run and populate list
                    SimulationData = new List<SimValue[]>();
                    // Each remaining non-empty line is one sample row, and its tokens are consumed
                    // in DataList order.
                    while ((s = sr.ReadLine()) != null)
                    {
                        s = s.Trim();
                        s = s.ToUpper();
                        if (s.Length > 0)
                        {
                            linenum = linenum + 1;
                            string[] tmp = s.Split(splitter.ToCharArray());
                            int c = 0;
                            long timestamp = 0;
                            int inc = 0;
                            int singlecount = 0;
                            // The array has one slot per column; slots for columns missing at the
                            // end of a short row stay null.
                            SimValue[] samplelist = new SimValue[DataList.Count];
                            foreach (string tmps in tmp)
                            {
                                // Once every column is filled, the first empty token, such as one
                                // after a trailing separator, ends the row. A non-empty extra
                                // token instead reaches ElementAt past the end and throws.
                                if (c > 0 && inc >= DataList.Count && tmps == "") break;
                                string tmps2 = tmps;
                                float tmpfloat;
                                // Empty fields read as zero.
                                if (tmps2=="") tmps2 = "0";
                                //first is time
                                c = c + 1;
                                // The first token is the time stamp, parsed as a whole number into
                                // slot 0 (for example 48), so a decimal time throws a
                                // FormatException. The array is added to SimulationData here,
                                // before the rest of the row is filled, and later assignments
                                // write into that same array.
                                if (c==1)
                                {
                                    samplelist[inc] = new SimValue();
                                    samplelist[inc].name = DataList.ElementAt(inc).name;
                                    samplelist[inc].t = DataList.ElementAt(inc).t;
                                    samplelist[inc].type = 99;
                                    timestamp = Convert.ToInt32(tmps2, CultureInfo.InvariantCulture.NumberFormat);
                                    samplelist[inc].V1 = timestamp;
                                    SimulationData.Add(samplelist);
                                    inc = inc + 1;
                                }
                                else if (DataList.ElementAt(inc).type == 2)
                                {
                                    // A two-value column takes V1 from its first token and V2 from
                                    // the next, then advances. With the example columns, the row
                                    // 48;49.79;1,12 gives FREQUENCY.V1=49.79, VOLTAGE.V1=1 and
                                    // VOLTAGE.V2=12.
                                    if (singlecount == 0)
                                    {
                                        samplelist[inc] = new SimValue();
                                        samplelist[inc].name = DataList.ElementAt(inc).name;
                                        samplelist[inc].t = DataList.ElementAt(inc).t;
                                        samplelist[inc].type = DataList.ElementAt(inc).type;
                                        samplelist[inc].V1 = Convert.ToSingle(tmps2, CultureInfo.InvariantCulture.NumberFormat);
                                        singlecount = singlecount + 1;
                                    } else
                                    {
                                        tmpfloat = Convert.ToSingle(tmps2, CultureInfo.InvariantCulture.NumberFormat);
                                        samplelist[inc].V2 = tmpfloat;
                                        singlecount = 0;
                                        inc = inc + 1;
                                    }
                                }
                                else
                                {
                                    // Type 1 and type 8 columns read one float into V1. The
                                    // invariant culture makes the dot the decimal separator
                                    // whatever the machine's locale.
                                    samplelist[inc] = new SimValue();
                                    samplelist[inc].name = DataList.ElementAt(inc).name;
                                    samplelist[inc].t = DataList.ElementAt(inc).t;
                                    samplelist[inc].type = DataList.ElementAt(inc).type;
                                    samplelist[inc].V1 = Convert.ToSingle(tmps2, CultureInfo.InvariantCulture.NumberFormat);
                                    inc = inc + 1;
                                }
                            }
                        }
                    }
                    Console.WriteLine("The end of the stream has been reached.");
                    sr.Close();
                }
            }
            catch (Exception e)
            {
                // Any parse or range error lands here, after SimulationData already holds the rows
                // read so far, including the row being parsed.
                Console.WriteLine("The file could not be read:");
                Console.WriteLine(e.Message);
            }
        }


    }
}
