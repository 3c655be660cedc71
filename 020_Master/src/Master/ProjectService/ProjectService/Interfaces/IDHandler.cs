/*
 * Keeps an in-memory table of numeric IDs, each with a creation date and an optional deletion
 * date, loaded from and saved to a comma-separated text file. The constructor reads the file, and
 * getNextID hands out the next free value above the existing ones, starting at 1000. checkID,
 * delID and delUnusedIDs keep the table in line with a configuration. Entries loaded from the file
 * are persistent: deleting them only stamps a deletion date, so their values keep blocking reuse,
 * while entries added in this session are removed outright.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using System.IO;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.ProjectService
{
    public class IDHandler
    {
        private class ID
        {
            public UInt32 Value;
            public DateTime CreationDate;
            public Boolean DeletionDateExists;
            public DateTime DeletionDate;
            /// <summary>
            /// Set only for entries read from the file. It decides whether delID stamps a date or
            /// removes the entry.
            /// </summary>
            public Boolean Persistent;

            public ID()
            {
                Value = 0;
                CreationDate = Convert.ToDateTime("1900-01-01");
                DeletionDateExists = false;
                DeletionDate = Convert.ToDateTime("1900-01-01");
                Persistent = false;
            }
        }

        private static string cSeparator = ",";
        /// <summary>
        /// Size of the preallocated table. NoIDs counts the used slots at its front.
        /// </summary>
        private static UInt32 cMaxIDs = 65535;

        private UInt32 NoIDs = 0;
        private ID[] IDs = new ID[cMaxIDs];
        private string _StorageFileName = "";

        /// <summary>
        /// Creates the handler and reads the IDs from the given storage file
        /// </summary>
        public IDHandler(string StorageFileName)
        {
            // All 65535 slots get an object up front, so addID and ReadIDFile only assign fields.
            // A missing file makes the StreamReader throw out of the constructor, since ReadIDFile
            // otherwise returns true.
            UInt32 i = 0;
            
            for (i = 0; i < cMaxIDs; i++)
            {
                IDs[i] = new ID();
            }

            bool resultOK = this.ReadIDFile(StorageFileName);
            if (resultOK)
            {
                this._StorageFileName = StorageFileName;
            }
        }

        
        /// <summary>
        /// Sorts the table, then scans adjacent pairs for the first gap above the candidate, which
        /// starts at 1000. Values at or below the candidate are skipped. Examples: 5, 1001, 1002,
        /// 1005 gives 1003; 1005, 1006 gives 1007, because no gap below the lowest value is looked
        /// for. The result is added to the table before it is returned.
        /// </summary>
        public UInt32 getNextID()
        {
            UInt32 candidateID_value = 0;
            UInt32 minID = 1000;

            uint IDidx = 0;
            bool FoundID = false;

            SortIDs();

            candidateID_value = minID;
            IDidx = 0;
            while (IDidx + 1 < NoIDs)
            {
                if (IDs[IDidx].Value > candidateID_value)
                {
                    candidateID_value = IDs[IDidx].Value;
                    if (IDs[IDidx + 1].Value > candidateID_value + 1)
                    {
                        candidateID_value += 1;
                        FoundID = true;
                        break;
                    }
                }

                IDidx++;
            }

            // No gap was found, so take one past the largest value, but never less than 1000.
            // Example: 5, 7 gives 8, raised to 1000; an empty table gives 1000.
            if (!FoundID && NoIDs > 0)
            {
                candidateID_value = IDs[NoIDs - 1].Value + 1;
                if (candidateID_value < minID)
                {
                    candidateID_value = minID;
                }
            }
            this.addID(candidateID_value);

            return (candidateID_value);
        }

        /// <summary>
        /// Returns true only when the value was missing and has just been appended, and false when
        /// it was found. The search is linear, and appends leave the table unsorted until the next
        /// sort.
        /// </summary>
        public bool checkID(uint id)
        {
            uint i = 0;
            bool searching = true;
            bool idadded = false;

            while (searching)
            {
                if (id == IDs[i].Value)
                {
                    searching = false;
                }
                i++;

                if (searching && i >= this.NoIDs)
                {
                    this.addID(id);
                    idadded = true;
                    searching = false;
                }
            }

            return idadded;
        }


        /// <summary>
        /// Passes each value the given configuration does not use on to delID.
        /// </summary>
        public void delUnusedIDs(ConfigDataUndoWrapper cd)
        {
            for (UInt32 iID = 0; iID < NoIDs; iID++)
            {
                if (!cd.IsIdUsed(IDs[iID].Value))
                {
                    this.delID(IDs[iID].Value);
                }
            }
        }

        /// <summary>
        /// New entries keep Persistent false, so a later delID removes them instead of dating them.
        /// </summary>
        private void addID(UInt32 id) 
        { 
            this.IDs[NoIDs].Value = id;
            this.IDs[NoIDs].CreationDate = DateTime.Now;
            NoIDs++;
        }

        /// <summary>
        /// Persistent entries get the current time as deletion date and stay in the table; all
        /// others are removed through ClearID.
        /// </summary>
        public void delID(UInt32 id)
        {
            UInt32 iID = 0;
            bool searching = true;

            while (searching)
            {
                if (id == IDs[iID].Value)
                {
                    searching = false;

                    if (IDs[iID].Persistent)
                    {
                        IDs[iID].DeletionDateExists = true;
                        IDs[iID].DeletionDate = DateTime.Now;
                    }
                    else
                    {
                        ClearID(iID);
                    }
                }
                iID++;

                // A value that is not found is appended as a new entry instead.
                if (searching && iID >= NoIDs)
                {
                    this.addID(id);
                    searching = false;
                }
            }
        }

        /// <summary>
        /// Shifts every later entry down one slot via DeepCopy, copying the slot just past the end
        /// into the last used one, and then reduces the count.
        /// </summary>
        private void ClearID(UInt32 iID)
        {
            if (!this.IDs[iID].Persistent)
            {
                for (UInt32 i = iID; i < NoIDs; i++)
                {
                    this.IDs[i] = ((ID)this.IDs[i + 1]).DeepCopy<ID>();
                }
                this.NoIDs--;
            }
        }

        /// <summary>
        /// Simple sorting algorithm
        /// </summary>
        private void SortIDs()
        {
            // Do not sort if only ONE or LESS elements exist
            if (NoIDs < 2) return;

            ID work;
            uint sortOver;

            // Bubble sort by Value that swaps object references. Each pass moves the largest
            // remaining value up to index sortOver.
            for (sortOver = NoIDs - 1; sortOver > 0; sortOver--)
            {
                for (uint i = 0; i < sortOver; i++)
                {
                    if (IDs[i].Value > IDs[i + 1].Value)
                    {
                        work = IDs[i];
                        IDs[i] = IDs[i + 1];
                        IDs[i + 1] = work;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the ID file
        /// </summary>
        /// <param name="StorageFileName"></param>
        /// <returns></returns>
        private bool ReadIDFile(string StorageFileName)
        {
            string strline = "";
            string strDel = "";
            StreamReader sr;
            int idx1 = 0;
            int idx2 = 0;

            sr = new StreamReader(StorageFileName);

            while (!sr.EndOfStream)
            {
                strline = sr.ReadLine();
                // Each non-empty line holds a value, a creation date and an optional deletion
                // date, separated by commas and parsed with the invariant culture. An empty third
                // field leaves DeletionDateExists false.
                if (strline.Length > 0)
                {
                    idx1 = strline.IndexOf(cSeparator);
                    idx2 = strline.IndexOf(cSeparator, idx1 + 1);
                    strDel = strline.Substring(idx2 + 1);

                    IDs[NoIDs].Value = Convert.ToUInt32(strline.Substring(0, idx1), CultureInfo.InvariantCulture);
                    IDs[NoIDs].CreationDate = Convert.ToDateTime(strline.Substring(idx1 + 1, idx2 - idx1 - 1), CultureInfo.InvariantCulture);
                    // Every entry read from the file is persistent.
                    IDs[NoIDs].Persistent = true;

                    if (strDel.Length > 0)
                    {
                        IDs[NoIDs].DeletionDate = Convert.ToDateTime(strDel, CultureInfo.InvariantCulture);
                        IDs[NoIDs].DeletionDateExists = true;
                    }

                    NoIDs++;
                }
            }

            SortIDs();
            sr.Close();

            return true;
        }

        public bool WriteIDFile()
        {
            // Writes back to the file the constructor read.
            return this.WriteIDFile(_StorageFileName);
        }

        public bool WriteIDFile(string StorageFileName)
        {
            string outstr;
            CultureInfo MyCulture = CultureInfo.InvariantCulture;

            SortIDs();

            StreamWriter sw = new StreamWriter(StorageFileName);

            for (int iID = 0; iID < NoIDs; iID++)
            {
                outstr = "";
                if (IDs[iID].DeletionDateExists)
                {
                    // Dates are written as yyyy-MM-dd with the invariant culture, so the time of
                    // day is dropped and ReadIDFile can parse them back.
                    outstr = IDs[iID].DeletionDate.ToString("yyyy-MM-dd", MyCulture);
                }

                // Every entry is written, including the ones added in this session, so they load
                // as persistent next time.
                sw.WriteLine(
                    IDs[iID].Value.ToString(MyCulture) + cSeparator +
                    IDs[iID].CreationDate.ToString("yyyy-MM-dd", MyCulture) + cSeparator +
                    outstr);
            }

            sw.Close();

            return true;
        } 
    }
}
