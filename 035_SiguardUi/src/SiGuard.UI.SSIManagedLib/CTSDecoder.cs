/*
 * Reads the time slice of one channel from a channel data container and turns each stored sample
 * into a small record of a value plus its quality. The value is either one chosen scalar sub-value
 * or the real and imaginary parts of the phasor. SetChannelDataContainer must be called first;
 * until then both query methods return empty dictionaries. The results keep the slice's double
 * keys unchanged, with one output entry for each input entry.
 */
using System;
using System.Collections.Generic;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
	/// <summary>
	/// Holds one decoded scalar and the quality copied from its sample.
	/// </summary>
	public class CtsSignalData
	{
		public double 	Value;
		public eChannelDataQualityEnum Quality;

		public CtsSignalData()
		{
		}
	}
	
	/// <summary>
	/// Holds the Cartesian parts of one sample and the sample's quality.
	/// </summary>
	public class CtsPhasorSignalData
	{
		public double 	Imag;
		public double 	Real;
		public eChannelDataQualityEnum Quality;

		public CtsPhasorSignalData()
		{
		}
	}
	
	public class CTSDecoder
    {
    	/// <summary>
    	/// Shared by both queries and stays null until a container is set.
    	/// </summary>
    	private IxChannelDataContainer _container = null;
    	
		public CTSDecoder()
        {
        }

		public void		SetChannelDataContainer(IxChannelDataContainer Container)
		{
			_container = Container;
		}
		
		public IDictionary<double, CtsSignalData>	CtsSignal(long ChannelId, eChannelSubValueType eSubType)
		{
			
			Dictionary<double, CtsSignalData> result = new Dictionary<double, CtsSignalData>();
			
			if (_container != null)
			{
				// The source is itself a dictionary, so its keys are unique and the Add below
				// cannot meet a duplicate key.
				IDictionary<double, IxChannelData> items = _container.dTimeSlice(ChannelId);
				if (items != null && items.Count > 0)
				{
					CtsSignalData x;
					foreach (KeyValuePair<double, IxChannelData> kvp in items)
					{
						x = decode(kvp.Value, eSubType);
						result.Add(kvp.Key, x);
					}
				}
			}
			
			return result;
		}
		
		/// <summary>
		/// Each entry takes Real and Imag as the sample's own runtime type computes them, so a
		/// DigitalChannelData sample yields its value and zero.
		/// </summary>
		public IDictionary<double, CtsPhasorSignalData>	CtsPhasorSignal(long ChannelId, long Time)
		{
			
			Dictionary<double, CtsPhasorSignalData> result = new Dictionary<double, CtsPhasorSignalData>();
			
			if (_container != null)
			{
				IDictionary<double, IxChannelData> items = _container.dTimeSlice(ChannelId);
				if (items != null && items.Count > 0)
				{
					CtsPhasorSignalData x;
					foreach (KeyValuePair<double, IxChannelData> kvp in items)
					{
						x = decodePhasor(kvp.Value);
						result.Add(kvp.Key, x);
					}
				}
			}
			
			return result;
		}
		
		private CtsPhasorSignalData	decodePhasor(IxChannelData data)
		{
			CtsPhasorSignalData cts = new CtsPhasorSignalData();
			cts.Imag = data.Imag; 
			cts.Real = data.Real; 
			cts.Quality = data.Quality; 
			return cts;
		}
		
		/// <summary>
		/// Picks one field by subtype. A subtype not listed leaves Value at 0, while Quality is
		/// still copied. Angle-type subtypes go through the sign-corrected getters, so value -5 at
		/// angle 30 decodes as 210.
		/// </summary>
		private CtsSignalData		decode(IxChannelData channeldata, eChannelSubValueType subtype)
		{
			CtsSignalData cts = new CtsSignalData();
			
			cts.Quality = channeldata.Quality;
			
			if (subtype == eChannelSubValueType.Value)
			{
				cts.Value = channeldata.Value;
			}
			else if (subtype == eChannelSubValueType.Angle)
			{
				cts.Value = channeldata.Angle;
			}
			else if (subtype == eChannelSubValueType.Real)
			{
				cts.Value = channeldata.Real;
			}
			else if (subtype == eChannelSubValueType.Imag)
			{
				cts.Value = channeldata.Imag;
			}
			else if (subtype == eChannelSubValueType.Digital)
			{
				// true becomes 1.0 and false becomes 0.0.
				cts.Value = Convert.ToDouble(channeldata.Digital);
			}
			else if (subtype == eChannelSubValueType.Discrete)
			{
				cts.Value = Convert.ToDouble(channeldata.Discrete);
			}
			else if (subtype == eChannelSubValueType.AvgAngle)
			{
				cts.Value = channeldata.AvgAngle;
			}
			else if (subtype == eChannelSubValueType.AvgValue)
			{
				cts.Value = channeldata.AvgValue;
			}
			else if (subtype == eChannelSubValueType.MaxAngle)
			{
				cts.Value = channeldata.MaxAngle;
			}
			else if (subtype == eChannelSubValueType.MaxValue)
			{
				cts.Value = channeldata.MaxValue;
			}
			else if (subtype == eChannelSubValueType.MinAngle)
			{
				cts.Value = channeldata.MinAngle;
			}
			else if (subtype == eChannelSubValueType.MinValue)
			{
				cts.Value = channeldata.MinValue;
			}
			return cts;
		}
	}
}
