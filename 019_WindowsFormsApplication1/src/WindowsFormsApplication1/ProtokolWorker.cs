/*
 * Simulates a measurement device that streams phasor, analog, frequency and digital values as
 * binary frames over TCP or UDP. Start launches two threads. The worker thread binds the local
 * endpoint, accepts one client at a time and answers its command frames. The sender thread blocks
 * on a semaphore that SendDataFrame releases, then builds and sends every data frame due by the
 * clock. Configuration frames are built on the worker thread from the channel tables, which fixes
 * the Tmp tables that data frames read, so a configuration must be sent before data flows. Values
 * come either from CSVData.SimulationData, stepped one row per frame, or from random frequency
 * noise.
 */
using System;
using System.Linq;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Timers;
using System.Data;

namespace WindowsFormsApplication1
{
  public class ProtokolWorker
  {
		/// <summary>
		/// Number of 100 ns file-time units in one second, used to split DateTime file time into
		/// whole seconds and a remainder.
		/// </summary>
		const long nsecDiv = 10000000;
		public IPAddress IPAddr;		// local IP
		public UInt16 Port;				// local Port
		public UInt16 CnfCount = 1;		// ConfigFrameCount
        public Boolean AnalogFloat = true;		// Analog float(true) or Int(false)
        public Boolean PhasorFloat = true;		// Phasor float(true) or Int(false)
        public Boolean FreqFloat = true;		// Freq float(true) or int(false)
        public Boolean PhasorPolar = true;		// Phasor polar/etc.(true) or cartesian(false)

        public String PMUName;			// PMU station name
		public UInt16 PMUID;			// PMU ID
		public UInt16 FNom;				// nominal frequency
		public UInt32 TimeBase;
        /// <summary>
        /// Added to the raw file time before it is split, so it moves both the second count and the
        /// sub-second phase that decides when frames are due.
        /// </summary>
        public long TOffsethnSec;       // transmit time offset in 100ns resolution
        /// <summary>
        /// Added unchanged to every fraction-of-second value written into data frames.
        /// </summary>
        public long FOffset;            // frac sec offset
        public UInt16 RepRate;          // DataFrame rate
		public UInt16 Format;
		public UInt16 PMUStatus;
		public float FreqAct;
		private float FreqRand;

		byte[] ConfigFrame = new byte[4096];
		byte[] DataFrame = new byte[4096];
		public Boolean IsUDP;

		public Phasor.PhasorDataTable PhasorsTable; // dataset PMU Phasors channel values
		/// <summary>
		/// Channel tables read by CreateDataFrame; after a config frame they are copies of the
		/// public tables when simulation data exists and the same objects otherwise.
		/// </summary>
		Phasor.PhasorDataTable PhasorsTableTmp;
		public Analog.AnalogDataTable AnalogTable;  // dataset PMU Analog channel values
		Analog.AnalogDataTable AnalogTableTmp;  // dataset PMU Analog channel values
		public Digital.DigitalDataTable DigitalTable;	// dataset PMU Digital channel values
		Digital.DigitalDataTable DigitalTableTmp;	// dataset PMU Digital channel values

		/// <summary>
		/// Counters of exceptions while sending data frames, sending config frames and, for
		/// m_FrameEx, only reset in Start.
		/// </summary>
		public int m_DataEx;
		public int m_ConfigEx;
		public int m_FrameEx;

		int ConfigFrameSize;
		int DataFrameSize;

		/// <summary>
		/// Polled by both thread loops; set by Stop before sockets are closed and the semaphore is
		/// released, so woken threads see it and exit.
		/// </summary>
		Boolean stopWork;
		Thread workerTask;
		Thread sendTask;

		Socket m_ConSocket;
		Socket m_LisSocket;
		EndPoint m_RemoteEndPoint;
		public Socket m_Socket;
		public Boolean m_Connected;

		/// <summary>
		/// Binary semaphore with initial count 0 and maximum 1: each Release wakes the sender at
		/// most once, and a Release while it is already signalled throws and is caught by the
		/// callers.
		/// </summary>
		Semaphore Sema = new Semaphore(0,1);
		Semaphore SemaUI = new Semaphore(0, 1);

		Random rand = new Random();
    /// <summary>
    /// Starts at -1 so the first UpdateData call always copies row 0 (timeIndex starts at 0).
    /// </summary>
    private int actTimeIndex = -1;
    public int timeIndex;
		int timeIndexMax;

  	//time
		UInt32 m_Seconds;
		UInt32 m_FracSec;
  	long m_LastTime;
  	UInt32 m_Ticks;
  	long m_NextTickAt;
		Boolean Reporting;
  
  /// <summary>
  /// Counters are reset only after both threads start, so a very early exception count could be
  /// cleared. timeIndexMax stays 0 without simulation data, which makes CreateDataFrame reset
  /// timeIndex to 0 on every frame.
  /// </summary>
  public void Start()
  {
		m_Connected = false;
		if(CSVData.SimulationData != null)
		{
			timeIndexMax = CSVData.SimulationData.Count;
		}

		workerTask = new Thread(ThreadProc);
		workerTask.Name = "MY_WORKER";
		sendTask = new Thread(SendTaskProc);
		sendTask.Name = "MY_SENDER";
		stopWork = false;
		workerTask.Start();
		sendTask.Start();
		m_ConfigEx = 0;
		m_DataEx = 0;
		m_FrameEx = 0;
  }

  /// <summary>
  /// Closing both sockets makes a blocking Accept, Receive or ReceiveFrom in the worker thread
  /// throw, so that thread leaves its loops. Releasing the semaphore wakes the sender so it sees
  /// stopWork. Only then are both threads joined.
  /// </summary>
  public void Stop()
  {
		stopWork = true;
		m_Connected = false;
		if(m_ConSocket != null)
			m_ConSocket.Close();
		if(m_LisSocket != null)
			m_LisSocket.Close();
		StopReporting();
		try
		{
			Sema.Release();
		} catch
		{
			Console.WriteLine("SemExeption");
		}
		workerTask.Join();
		sendTask.Join();
  }
	/// <summary>
	/// Runs a 16-bit CRC over the first size bytes, starting from 0xFFFF and mixing in each byte
	/// with shifts and xors on the high byte. Callers pass the frame length minus 2 and store the
	/// result big-endian in the last two bytes.
	/// </summary>
	UInt16 ComputeCRC(ref byte[] buff, int size)
    {
		UInt16 hi;
		UInt16 crc = 0xFFFF;

		UInt16 lo;

		for(int i=0; i<size; i++)
		{
			UInt16 dat = buff[i];

			hi = (UInt16)((crc >> 8) ^ dat);
			crc <<= 8;

			lo = (UInt16)(hi ^ (hi >> 4));
			crc ^= lo;

			lo <<= 5;
			crc ^= lo;

			lo <<= 7;
			crc ^= lo;
		}

		return crc;
    }

  #region Do CREATE FRAMES
  /// <summary>
  /// Fills ConfigFrame with the header, station name, channel names, conversion factors, digital
  /// masks, nominal frequency, configuration count and report rate; the CRC bytes are left 0 for
  /// SendConfigFrame to fill in. cfgNum 2 only changes the second byte.
  /// </summary>
  public  void CreateConfigFrame(int cfgNum)
    {
		if(CSVData.SimulationData != null)
		{
			// With simulation data the sender writes per-frame values into these copies, leaving
			// the public tables untouched; later edits to the public tables only reach data frames
			// after the next config frame.
			PhasorsTableTmp = (Phasor.PhasorDataTable)this.PhasorsTable.Copy();
			AnalogTableTmp = (Analog.AnalogDataTable)this.AnalogTable.Copy();
			DigitalTableTmp = (Digital.DigitalDataTable)this.DigitalTable.Copy();
		} else
		{
			PhasorsTableTmp = this.PhasorsTable;
			AnalogTableTmp = this.AnalogTable;
			DigitalTableTmp = this.DigitalTable;
		}

		// 54 fixed bytes, then per phasor and per analog 16 name bytes plus 4 factor bytes, per
		// padded digital channel 16 name bytes, and per digital word 4 mask bytes. Example: 2
		// phasors, 1 analog, 3 digitals give 54 + 40 + 20 + 256 + 4 = 374.
		ConfigFrameSize = 54;
		UInt16 phasorCount = (UInt16)PhasorsTableTmp.Rows.Count;
		UInt16 analogCount = (UInt16)AnalogTableTmp.Rows.Count;
		UInt16 digitalCount = (UInt16)DigitalTableTmp.Rows.Count;
		ConfigFrameSize += phasorCount * 20; //16Char+2Att+2Att
		ConfigFrameSize += analogCount * 20;
		// Digital channels are grouped in 16-bit words, rounded up: 3 channels give 1 word and 16
		// name slots, 17 channels give 2 words and 32 slots.
		UInt16 digWords = (UInt16)(digitalCount / 16);
		if((digitalCount % 16) > 0) digWords++;
		UInt16 digCount = (UInt16)(16 * digWords);
		ConfigFrameSize += digCount * 16;
		ConfigFrameSize += digWords * 4;

		ConfigFrame[0] = 0xAA;
		if(cfgNum == 2)
		{
			ConfigFrame[1] = 0x31;
		} else
		{
			ConfigFrame[1] = 0x21;
		}
		ConfigFrame[2] = Convert.ToByte((ConfigFrameSize>>8)&0xFF);
		ConfigFrame[3] = Convert.ToByte((ConfigFrameSize>>0)&0xFF);
		ConfigFrame[4] = Convert.ToByte((PMUID >> 8)&0xFF);
		ConfigFrame[5] = Convert.ToByte((PMUID >> 0)&0xFF);
		//Timestamp

		//calculate timestamp
		DateTime now = DateTime.UtcNow;
		long ft = now.ToFileTimeUtc();
		long epoch = ft / nsecDiv;	// seconds since 01.01.1601
		// The file time is reduced to whole seconds, and subtracting 11644473600 turns the
		// 1601-based count into Unix seconds, sent big-endian. Bytes 10 to 13, the fraction of a
		// second, stay 0.
		byte[] tbuf = BitConverter.GetBytes((UInt32)(epoch - 11644473600));
		//network order
		ConfigFrame[6] = tbuf[3];
		ConfigFrame[7] = tbuf[2];
		ConfigFrame[8] = tbuf[1];
		ConfigFrame[9] = tbuf[0];

		ConfigFrame[10] = (byte)0x00;
		ConfigFrame[11] = (byte)0x00;
		ConfigFrame[12] = (byte)0x00;
		ConfigFrame[13] = (byte)0x00;

		ConfigFrame[14] = Convert.ToByte((TimeBase>>24)&0xFF);
		ConfigFrame[15] = Convert.ToByte((TimeBase>>16)&0xFF);
		ConfigFrame[16] = Convert.ToByte((TimeBase>>8)&0xFF);
		ConfigFrame[17] = Convert.ToByte((TimeBase>>0)&0xFF);
		ConfigFrame[18] = (byte)(0x00);
		ConfigFrame[19] = (byte)(0x01);

		int i;
		for(i=0; i<16; i++)
		{
			// Names are cut or space-padded to 16 bytes; a character that Convert.ToByte rejects
			// (above 255) becomes a dot. Channel names below get no such fallback.
			if(i<PMUName.Length)
			{
				try
				{
					ConfigFrame[20+i] = Convert.ToByte(PMUName[i]);
				} catch
				{
					ConfigFrame[20+i] = Convert.ToByte('.');
				}
			} else
			{
				ConfigFrame[20+i] = (byte)(0x20);
			}
		}

		//IDCode=PMUID+1
		UInt16 idcode = (UInt16)(PMUID+1);
		ConfigFrame[36] = Convert.ToByte((idcode>>8)&0xFF);
		ConfigFrame[37] = Convert.ToByte((idcode>>0)&0xFF);
		//DataFrameFormat
		ConfigFrame[38] = (byte)0x00;
		ConfigFrame[39] = (byte)0x00;
		//Bit3: 0=int 1=float Frequency
		//Bit2: 0=int 1=float Analog
		//Bit1: 0=int 1=float Phasor
		//Bit0: 		Phasor form 0=cartesian 1=polar
		if(FreqFloat)
		    ConfigFrame[39] |= (byte)0x08;
		if(AnalogFloat)
		    ConfigFrame[39] |= (byte)0x04;
		if(PhasorFloat)
		    ConfigFrame[39] |= (byte)0x02;
		if(PhasorPolar)
		    ConfigFrame[39] |= (byte)0x01;

		//[40,41] Phasor count    n
		ConfigFrame[40] = Convert.ToByte((phasorCount>>8) & 0xff);
		ConfigFrame[41] = Convert.ToByte((phasorCount>>0) & 0xff);
		//[42,43] Analog count    m
		ConfigFrame[42] = Convert.ToByte((analogCount>>8) & 0xff);
		ConfigFrame[43] = Convert.ToByte((analogCount>>0) & 0xff);
		//[44,45] Digital channel k
		ConfigFrame[44] = Convert.ToByte((digWords>>8) & 0xff);
		ConfigFrame[45] = Convert.ToByte((digWords>>0) & 0xff);

		//[46-46+16n]
		int index = 46;
		foreach (DataRow row in PhasorsTableTmp.Rows)
		{
			var phasorName = row["Name"].ToString();
			for(int i1=0; i1<16; i1++)
			{
				if(i1 < phasorName.Length)
				{
					ConfigFrame[index] = Convert.ToByte(phasorName[i1]);
				} else
				{
					ConfigFrame[index] = (byte)(0x20);
				}
				index++;
			}
		}

		foreach (DataRow row in AnalogTableTmp.Rows)
		{
			var analogName = row["Name"].ToString();
			for(int i1=0; i1<16; i1++)
			{
				if(i1 < analogName.Length)
				{
					ConfigFrame[index] = Convert.ToByte(analogName[i1]);
				} else
				{
					ConfigFrame[index] = (byte)(0x20);
				}
				index++;
			}
		}

		foreach (DataRow row in DigitalTableTmp.Rows)
		{
			var digitalName = row["Name"].ToString();
			for(int i1=0; i1<16; i1++)
			{
				if(i1 < digitalName.Length)
				{
					ConfigFrame[index] = Convert.ToByte(digitalName[i1]);
				} else
				{
					ConfigFrame[index] = (byte)(0x20);
				}
				index++;
			}
		}
		// Adds blank 16-byte names for the unused slots of the last digital word, matching the
		// digCount * 16 reserved in the size.
		for(int i1=digitalCount; i1<digCount; i1++)
		{
				for(int i2=0; i2<16; i2++)
				{
					ConfigFrame[index] = 0x20;
					index++;
				}
		}

		foreach (DataRow row in PhasorsTableTmp.Rows)
		{
			var phasorFactor = row["Factor"].ToString();
			float factor1 = 0;
			try
			{
				factor1 = Convert.ToSingle(phasorFactor);
			} catch
			{
			}
			// The factor is parsed as a float, truncated to an integer, and only its low 24 bits
			// are written; an unparsable Factor gives 0. The preceding byte is 1 for Typ "I" and 0
			// otherwise.
			UInt32 factor = (UInt32)factor1;
			var phasorTyp = row["Typ"].ToString();
			ConfigFrame[index] = 0x00;
			if(phasorTyp=="I") ConfigFrame[index] = 0x01;
			index++;
			ConfigFrame[index++] = Convert.ToByte((factor>>16)&0xFF);
			ConfigFrame[index++] = Convert.ToByte((factor>>8)&0xFF);
			ConfigFrame[index++] = Convert.ToByte((factor>>0)&0xFF);
		}

		foreach (DataRow row in AnalogTableTmp.Rows)
		{
			var analogFactor = row["Factor"].ToString();
			var analogTyp = row["Typ"].ToString();
			if(analogTyp=="S") ConfigFrame[index++] = 0x00;
			if(analogTyp=="R") ConfigFrame[index++] = 0x01;
			if(analogTyp=="P") ConfigFrame[index++] = 0x02;
			UInt32 factor = 0;
			try
			{
				// Analog factors must parse as an unsigned integer; otherwise 0 is written.
				factor = Convert.ToUInt32(analogFactor);
			} catch
			{
			}
			ConfigFrame[index++] = Convert.ToByte((factor>>16)&0xFF);
			ConfigFrame[index++] = Convert.ToByte((factor>>8)&0xFF);
			ConfigFrame[index++] = Convert.ToByte((factor>>0)&0xFF);
		}

		//Mask Word1
		for(int i1=0; i1<digWords; i1++)
		{
			ConfigFrame[index++] = 0x00;
			ConfigFrame[index++] = 0x00;
			if((i1+1) < digWords)
			{
				ConfigFrame[index++] = 0xFF;
				ConfigFrame[index++] = 0xFF;
			} else
			{
				// Full words get mask 0xFFFF; the last one sets one bit per used channel. Example:
				// 3 channels give (1 << 3) - 1 = 0x0007. When the count is a multiple of 16, last
				// is 0 and the decrement wraps to 0xFFFF.
				int lastc = digitalCount % 16;
				UInt16 last = (UInt16)((lastc == 0) ? 0 : (1 << lastc));
				last--;
				ConfigFrame[index++] = Convert.ToByte((last>>8)&0xFF);
				ConfigFrame[index++] = Convert.ToByte((last>>0)&0xFF);
			}
		}

		//FNom
		ConfigFrame[index++] = 0x00;
		// Only FNom == 50 sets the flag byte to 1; any other value writes 0.
		if(FNom == 50)
		{
			ConfigFrame[index++] = 0x01;
		} else
		{
			ConfigFrame[index++] = 0x00;
		}
		//CfgCount
		ConfigFrame[index++] = Convert.ToByte((CnfCount>>8)&0xFF);
		ConfigFrame[index++] = Convert.ToByte((CnfCount>>0)&0xFF);
		//RepRate
		ConfigFrame[index++] = Convert.ToByte((RepRate>>8)&0xFF);
		ConfigFrame[index++] = Convert.ToByte((RepRate>>0)&0xFF);
		//CRC
		ConfigFrame[index++] = 0;
		ConfigFrame[index++] = 0;

		// Checks the running index against the precomputed size; a mismatch is only logged and the
		// frame is still sent with ConfigFrameSize bytes.
		if(index != ConfigFrameSize)
		{
			Console.WriteLine("Invalid ConfigFrame");
		}

    }

  /// <summary>
  /// Truncates the float to a 16-bit unsigned integer and writes it big-endian (BitConverter's
  /// bytes reversed, as on a little-endian host). Like the other writers it returns the byte count
  /// so callers can add it to their index.
  /// </summary>
  public Int32 FloatToIntBuf(float fVal, ref byte[] buf, int index)
    {
		UInt16 val = (UInt16)fVal;
		byte[] fbuf = BitConverter.GetBytes(val);

		buf[index++] = fbuf[1];
		buf[index++] = fbuf[0];

		return 2;
    }
	/// <summary>
	/// Writes the IEEE single-precision bytes of fVal in reversed BitConverter order, giving
	/// big-endian on a little-endian host.
	/// </summary>
	public Int32 FloatToBuf(float fVal, ref byte[] buf, int index)
    {
		byte[] fbuf = BitConverter.GetBytes(fVal);

		buf[index++] = fbuf[3];
		buf[index++] = fbuf[2];
		buf[index++] = fbuf[1];
		buf[index++] = fbuf[0];

		return 4;
    }
	public Int32 Int16ToBuf(UInt16 val, ref byte[] buf, int index)
    {
		byte[] fbuf = BitConverter.GetBytes(val);

		buf[index++] = fbuf[1];
		buf[index++] = fbuf[0];

		return 2;
    }
	public Int32 Int32ToBuf(UInt32 val, ref byte[] buf, int index)
    {
		byte[] fbuf = BitConverter.GetBytes(val);

		buf[index++] = fbuf[3];
		buf[index++] = fbuf[2];
		buf[index++] = fbuf[1];
		buf[index++] = fbuf[0];

		return 4;
    }

    /// <summary>
    /// Copies the current simulation row into the public tables by channel name: V1 and V2 to
    /// phasors, V1 to analogs, and V1 != 0 to digital On. Rows without a matching name keep their
    /// old value.
    /// </summary>
    public void UpdateData()
    {
		// Skips the work when timeIndex has not moved since the last call.
		if(actTimeIndex == timeIndex) return;
        actTimeIndex = timeIndex;
		if(CSVData.SimulationData != null)
		{
			#region UPDATE
			PhasorsTable.BeginLoadData();
			foreach (DataRow prow in PhasorsTable.Rows)
			{
				SimValue[] values = CSVData.SimulationData[actTimeIndex];
				for(int i=0; i<values.Length; i++)
				{
			        if(values[i].name == prow["name"].ToString())
			        {
			            prow["Value_1"] = values[i].V1;
			            prow["Value_2"] = values[i].V2;
			        }
				}
			}
			PhasorsTable.EndLoadData();

			AnalogTable.BeginLoadData();
			foreach (DataRow arow in AnalogTable.Rows)
			{
				SimValue[] values = CSVData.SimulationData[actTimeIndex];
				for(int i=0; i<values.Length; i++)
				{
			        if(values[i].name == arow["name"].ToString())
			        {
			            arow["Value"] = values[i].V1;
			        }
				}
			}
			AnalogTable.EndLoadData();

			DigitalTable.BeginLoadData();
			foreach (DataRow drow in DigitalTable.Rows)
			{
				SimValue[] values = CSVData.SimulationData[actTimeIndex];
				for(int i=0; i<values.Length; i++)
				{
			        if(values[i].name == drow["name"].ToString())
			        {
			            drow["On"] = (values[i].V1 == 0) ? false : true;
			        }
				}
			}
			DigitalTable.EndLoadData();
			#endregion
		}
    }
    /// <summary>
    /// Same copy as UpdateData but into the Tmp tables and for the given index, with no skip; the
    /// sender calls it before each data frame.
    /// </summary>
    public void UpdateDataTmp(int tIndex)
    {
		if(CSVData.SimulationData != null)
		{
			#region UPDATE
			PhasorsTableTmp.BeginLoadData();
			foreach (DataRow prow in PhasorsTableTmp.Rows)
			{
				SimValue[] values = CSVData.SimulationData[tIndex];
				for(int i=0; i<values.Length; i++)
				{
			        if(values[i].name == prow["name"].ToString())
			        {
			            prow["Value_1"] = values[i].V1;
			            prow["Value_2"] = values[i].V2;
			        }
				}
			}
			PhasorsTableTmp.EndLoadData();

			AnalogTableTmp.BeginLoadData();
			foreach (DataRow arow in AnalogTableTmp.Rows)
			{
				SimValue[] values = CSVData.SimulationData[tIndex];
				for(int i=0; i<values.Length; i++)
				{
			        if(values[i].name == arow["name"].ToString())
			        {
			            arow["Value"] = values[i].V1;
			        }
				}
			}
			AnalogTableTmp.EndLoadData();

			DigitalTableTmp.BeginLoadData();
			foreach (DataRow drow in DigitalTableTmp.Rows)
			{
				SimValue[] values = CSVData.SimulationData[tIndex];
				for(int i=0; i<values.Length; i++)
				{
			        if(values[i].name == drow["name"].ToString())
			        {
			            drow["On"] = (values[i].V1 == 0) ? false : true;
			        }
				}
			}
			DigitalTableTmp.EndLoadData();
			#endregion
		}
    }

  /// <summary>
  /// Builds one data frame from the Tmp tables, the timestamp fields set by CreateTimeStamp and
  /// either a simulated or a random frequency, then advances timeIndex. The CRC bytes are left 0
  /// for the caller.
  /// </summary>
  public void CreateDataFrame()
  {
		// 16 header bytes plus 2 CRC bytes; phasors add 8 or 4, analogs 4 or 2, frequency and its
		// rate 8 or 4, and each digital word 2. Example: 2 float phasors, 1 float analog, float
		// frequency, 3 digitals give 18 + 16 + 4 + 8 + 2 = 48.
		DataFrameSize = 18;

		UInt16 phasorCount = (UInt16)PhasorsTableTmp.Rows.Count;
		UInt16 analogCount = (UInt16)AnalogTableTmp.Rows.Count;
		UInt16 digitalCount = (UInt16)DigitalTable.Rows.Count;
		if(PhasorFloat)
		{
			DataFrameSize += phasorCount * 8;
		} else
		{
			DataFrameSize += phasorCount * 4;
		}
		if(AnalogFloat)
		{
			DataFrameSize += analogCount * 4;
		} else
		{
			DataFrameSize += analogCount * 2;
		}
		if(FreqFloat)
		{
			DataFrameSize += 4+4;
		} else
		{
			DataFrameSize += 2+2;
		}
		UInt16 digWords = (UInt16)(digitalCount / 16);
		if((digitalCount % 16) > 0) digWords++;
		DataFrameSize += digWords * 2;

		DataFrame[0] = 0xAA;
		DataFrame[1] = 0x01;

		Int16ToBuf((UInt16)DataFrameSize, ref DataFrame, 2);
		Int16ToBuf(PMUID, ref DataFrame, 4);
        #region SIMULATION TIMESTAMP
        Int32ToBuf(m_Seconds, ref DataFrame, 6);
        Int32ToBuf(m_FracSec, ref DataFrame, 10);
        #endregion
		Int16ToBuf(PMUStatus, ref DataFrame, 14);

		int index = 16;
		foreach (DataRow prow in PhasorsTableTmp.Rows)
		{
			if(PhasorFloat)
			{
				index += FloatToBuf((float)prow["Value_1"], ref DataFrame, index);
				index += FloatToBuf((float)prow["Value_2"], ref DataFrame, index);
			} else
			{
				index += FloatToIntBuf((float)prow["Value_1"], ref DataFrame, index);
				index += FloatToIntBuf((float)prow["Value_2"], ref DataFrame, index);
			}
		}

		float freq = 0;
		float dfdt = 0;
        // Frequency and its rate are taken from entries of the current row whose t is "HZ" or
        // "HZ/S"; missing entries leave 0.
        if (CSVData.SimulationData != null)
        {
            #region SIMULATION
			SimValue[] values = CSVData.SimulationData[timeIndex];
	    	for(int i=0; i<values.Length; i++)
			{
				if(values[i].t == "HZ")
				{
					freq = values[i].V1;
				}
				if(values[i].t == "HZ/S")
				{
					dfdt = values[i].V1;
				}
			}
            #endregion
        } else
        {
            #region RND
			// Without simulation data, frequency is FreqAct plus noise: for FNom 50, r1 is in
			// [-500, 500), so deltaF is within about ±0.0167 Hz, and the same deltaF is sent as
			// the rate of change.
			int r1 = rand.Next(FNom*-10,FNom*10);
			float deltaF = ((float)r1)/30000;
			FreqRand = FreqAct + deltaF;
			freq = FreqRand;
			dfdt = deltaF;
            #endregion
         }
        #region SIMULATION DATA INDEX CALC
		// The index moves once per data frame and wraps to row 0 after the last row.
		timeIndex++;
		if(timeIndex>=timeIndexMax) timeIndex = 0;
        #endregion

		UInt16 ifreq;
		if(FreqFloat)
		{
			index += FloatToBuf(freq, ref DataFrame, index);
			index += FloatToBuf(dfdt, ref DataFrame, index);
		} else
		{
			// Integer form sends the deviation from nominal in thousandths and the rate in
			// hundredths. Example: 50.012 Hz at FNom 50 becomes 12.
			ifreq = (UInt16)((freq - FNom)*1000);
			index += Int16ToBuf(ifreq, ref DataFrame, index);
			index += Int16ToBuf((UInt16)(dfdt*100), ref DataFrame, index);
		}
    
		foreach (DataRow arow in AnalogTableTmp.Rows)
		{
			if(AnalogFloat)
			{
				index += FloatToBuf((float)arow["Value"], ref DataFrame, index);
			} else
			{
				index += FloatToIntBuf((float)arow["Value"], ref DataFrame, index);
			}
		}

		int dc = 0;
		int dtotal = 0;
        UInt16 word = 0;
		// Packs digital On values into 16-bit words, bit 0 first. A word is written after 16
		// channels or at the last channel, so 18 channels give one full word and one with bits 0
		// and 1.
		foreach (DataRow drow in DigitalTableTmp.Rows)
		{
			UInt16 bit = (UInt16)((1 << (int)dc));
			string str = drow["On"].ToString();
			if((str == "True") || (str == "true"))
				word |= bit;
			dc++;
			dtotal++;
			if((dc == 16) || (dtotal == digitalCount))
			{
				dc = 0;
				index += Int16ToBuf(word, ref DataFrame, index);
				word = 0;
			}
		}

		// Placeholder CRC bytes, filled in by SendTaskProc after ComputeCRC.
		DataFrame[index++] = 0;
		DataFrame[index++] = 0;

		if(index != DataFrameSize)
		{
			Console.WriteLine("Invalid DataFrame");
		}
    }

  /// <summary>
  /// Advances the frame clock: returns 0 and sets m_Seconds and m_FracSec for the next frame when
  /// it is due, and -1 when it is not yet due. With start true it only sets the second count and
  /// clears the next due point.
  /// </summary>
  private int CreateTimeStamp(Boolean start)
	{
		DateTime now = DateTime.UtcNow;
		long ticks = now.ToFileTimeUtc();
		ticks += TOffsethnSec;

		long epoch = ticks / nsecDiv;	// seconds since 01.01.1601
		long nsec = ticks % nsecDiv;
	
		m_LastTime = epoch;
		epoch -= 11644473600;
		// Start does not touch m_FracSec or m_Ticks; StartReporting resets m_Ticks right after.
		if(start)
		{
			m_Seconds = (UInt32)epoch;
			m_NextTickAt = 0;
			return -1;
		}
		// A frame is due once the wall clock has reached m_Seconds and, in that second, the
		// m_NextTickAt offset in 100 ns units. When the clock is already in a later second, every
		// call returns 0, so the sender emits frames back to back to catch up.
		if(m_Seconds > epoch)
			return -1;
		if(m_Seconds == epoch)
			if(m_NextTickAt > nsec)
				return -1;
		m_Ticks++;
		if(m_Ticks < RepRate)
		{
		  // Example: TimeBase 1000000, RepRate 50, tick 10 gives 1000000 * 10 / 50 = 200000 plus
		  // FOffset. At tick 50 the second advances and the fraction restarts at FOffset.
		  m_FracSec = TimeBase * m_Ticks / RepRate;
		  m_FracSec += (UInt32)FOffset;
		} else
		{
			m_Seconds++;
			m_Ticks = 0;
			m_FracSec = (UInt32)FOffset;
		}
		// Next due point in 100 ns units from the second start: tick 10 at 50 frames per second
		// gives 11 * 10000000 / 50 = 2200000, that is 0.22 s.
		m_NextTickAt = ((long)(m_Ticks+1)*10000000) / RepRate;
		return 0;
	}

  /// <summary>
  /// Called by the worker on a start command; frames are only produced while Reporting is true and
  /// a client is connected.
  /// </summary>
  public void StartReporting()
    {
		CreateTimeStamp(true);
		Reporting = true;
		m_Ticks = 0;
    }

  public void StopReporting()
    {
		Reporting = false;
    }

  /// <summary>
  /// Builds the config frame, writes its CRC big-endian into the last two bytes and sends it to the
  /// UDP sender of the last datagram or over the accepted TCP connection. Up to three attempts 1 ms
  /// apart; returns 0 on success and 3 when every attempt threw, which makes the worker restart its
  /// socket.
  /// </summary>
  public int SendConfigFrame(int cnfNum)
   {
		CreateConfigFrame(cnfNum);
		UInt16 crc = ComputeCRC(ref ConfigFrame, ConfigFrameSize-2);
		ConfigFrame[ConfigFrameSize-2] = (byte)((crc>>8) &0xFF);
		ConfigFrame[ConfigFrameSize-1] = (byte)((crc>>0) &0xFF);

		int retry = 3;
		int errorcount = 0;
		while(retry > 0)
		{
			try
			{
		        if(IsUDP)
		        	m_LisSocket.SendTo(ConfigFrame, ConfigFrameSize, SocketFlags.None, m_RemoteEndPoint);
		        else
		        	m_ConSocket.Send(ConfigFrame, ConfigFrameSize, SocketFlags.None);
				retry = 0;
				errorcount = 0;
			} catch(SocketException)
			{
				Thread.Sleep(1);
				retry--;
				errorcount++;
				m_ConfigEx++;
			}
		}
		return errorcount;
   }

  /// <summary>
  /// Only signals the sender thread; frames are built and sent there, and a signal while one is
  /// pending is dropped by the caught semaphore exception.
  /// </summary>
  public void SendDataFrame()
    {
		if(stopWork) return;

		try
		{
			Sema.Release();
		} catch
		{
			Console.WriteLine("SemExeption");
		}
    }

	/// <summary>
	/// Reads one command frame at offset: returns -1 if fewer than 16 bytes remain, the ID is
	/// neither PMUID nor PMUID + 1 or the length field is under 16, -2 if the first byte is not
	/// 0xAA, and otherwise the low 4 bits of byte 15. usedSize is the frame's own length field.
	/// </summary>
	public Int32 CheckCmdFrame(ref byte[] cmdframe, Int32 offset, Int32 size, out Int32 usedSize)
	{
		// 33333 is returned as usedSize on the early failures, which pushes the caller's offset
		// past any received length and ends its parse loop.
		usedSize = 33333;

		if((offset+16)>size)
			return -1;

		UInt16 val1 = 0;
		val1 = cmdframe[4+offset];
		val1 <<= 8;
		val1 |= cmdframe[5+offset];
		if(cmdframe[offset]!=0xAA)
			return -2;
		if((val1!=PMUID)&&(val1!=(UInt16)(PMUID+1)))
			return -1;
		usedSize = cmdframe[2+offset]<<8;
		usedSize = usedSize + cmdframe[3+offset];
		if(usedSize < 16)
		{
			usedSize = 33333;
			return -1;
		}

		UInt16 cmd = 0;
		cmd = cmdframe[15+offset];
		return cmd & 0xF;
	}
    /// <summary>
    /// Each wake-up sends every frame that CreateTimeStamp reports as due, each with fresh
    /// simulation values and a CRC. Any send success clears the error count; more than 10 failing
    /// wake-ups in a row mark the client disconnected, which the worker turns into a socket
    /// restart.
    /// </summary>
    public void SendTaskProc()
    {
		int errorcount = 0;

		while(!stopWork)
		{
			Sema.WaitOne();

			if (m_Connected && Reporting && (PhasorsTableTmp != null))
			{
				try
				{
					while(CreateTimeStamp(false) == 0)
					{
						UpdateDataTmp(timeIndex);
						CreateDataFrame();
						UInt16 crc = ComputeCRC(ref DataFrame, DataFrameSize-2);
						DataFrame[DataFrameSize-2] = (byte)((crc>>8) &0xFF);
						DataFrame[DataFrameSize-1] = (byte)((crc>>0) &0xFF);
			        	if(IsUDP)
			        		m_LisSocket.SendTo(DataFrame, DataFrameSize, SocketFlags.None, m_RemoteEndPoint);
			        	else
			        		m_ConSocket.Send(DataFrame, DataFrameSize, SocketFlags.None);
						errorcount = 0;
					}
				} catch (SocketException)
				{
					errorcount++;
					if(errorcount > 10)
					{
						m_Connected = false;
					}
					m_DataEx++;
				}
			}
		}
    }
  #endregion

	/// <summary>
	/// Outer loop creates and binds a new socket after each restart; the inner loop serves one
	/// client at a time. TCP accepts a connection and reads until the peer closes; UDP answers
	/// whoever sent the last datagram. Reporting stops whenever a new client is awaited.
	/// </summary>
	public void ThreadProc()
    {
		IPEndPoint localEndPoint = new IPEndPoint(IPAddr, Port);

		while (!stopWork)
        {
			if(IsUDP)
			{
				m_LisSocket = new Socket(localEndPoint.Address.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
			} else
			{
				m_LisSocket = new Socket(localEndPoint.Address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
			}

        	try
			{
				m_LisSocket.Bind(localEndPoint);

				byte[] buf = new byte[4096];

				Boolean restart = false;

				while ((!stopWork) && (!restart))
				{
					StopReporting();
					m_Connected = false;
					if(!IsUDP)
					{
						m_LisSocket.Listen(10);
						m_ConSocket = m_LisSocket.Accept();
						m_RemoteEndPoint = m_ConSocket.RemoteEndPoint;
					} else
					{
						// ReceiveFrom overwrites this endpoint with each datagram's sender, and
						// replies go there.
						IPEndPoint tmpRemoteEndPoint = new IPEndPoint(IPAddress.Any, 0);
						m_RemoteEndPoint = tmpRemoteEndPoint;
					}

					try
					{
						Int32 received;
						// && binds tighter than ||, so only the receive call for the current mode
						// runs; a TCP receive of 0 bytes means the peer closed and ends this
						// client.
						while( (!IsUDP) && (0 != (received = m_ConSocket.Receive(buf))) || (IsUDP) && (0 != (received = m_LisSocket.ReceiveFrom(buf, ref m_RemoteEndPoint))))
						{
							m_Connected = true;
							Int32 cmdSize = 0;
							int ra=0;
							do
							{
								// A buffer may hold several command frames; each step advances by
								// the frame's length field until the received byte count is
								// reached. Unknown codes and the negative error codes fall through
								// the switch.
								int cmd = CheckCmdFrame(ref buf, ra, received, out cmdSize);
								ra += (int)cmdSize;
								Console.WriteLine("Command {0} received", cmd);
								switch(cmd)
								{
									case 2:	//start data
									StartReporting();
									break;
									case 1:	//stop data
									StopReporting();
									break;
									case 4: //request cfg-1
									if(SendConfigFrame(1) > 0)
									{
										restart = true;
									}
									break;
									case 5: //request cfg-2
									if(SendConfigFrame(2) > 0)
									{
										restart = true;
									}
									break;
								}
							} while(ra < received);
							// The sender clears m_Connected after repeated send failures; the next
							// received buffer then forces a new socket.
							if(!m_Connected)
								restart = true;
						}
					} catch (IOException)
					{
						restart = true;
					}
				}
				m_Connected = false;
				if(m_ConSocket != null)
					m_ConSocket.Close();
			} catch (SocketException)
			{
			} catch (ObjectDisposedException)
			{	// Stop closed the listening socket before Accept was called
			} finally
			{
				// In TCP mode the listening socket, connection and reporting are torn down; UDP
				// only closes its single socket. The outer loop then builds a new socket unless
				// stopWork is set.
				if(!IsUDP)
				{
					if(m_ConSocket != null)
						m_ConSocket.Close();
					m_LisSocket.Close();
					m_Connected = false;
					StopReporting();
				} else
				{
					m_LisSocket.Close();
				}
			}
        }
    }
  }
}
