/*
 * Analog channel sample. It reuses all of ChannelData's storage and quality logic and only sets
 * the type tag to Analog in each constructor.
 */
namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
	public class AnalogChannelData : ChannelData
	{
		#region CONSTRUCTORS
		/// <summary>
		/// Copies through the IxChannelData constructor, so the clone is again tagged Analog
		/// whatever tag the source carries.
		/// </summary>
		public override object Clone()
		{
			AnalogChannelData data = new AnalogChannelData((IxChannelData)this);
			return data;
		}
		
		public AnalogChannelData()
		{
			_type		= eChannelDataType.Analog;
		}
		
		public AnalogChannelData(long Id, long Time, double val, double angle, long state)
					: base(Id, Time, val, angle, state)
        {
        	_type		= eChannelDataType.Analog;
        }

		public AnalogChannelData(IxChannelData val)
			: base(val)
        {
        	_type		= eChannelDataType.Analog;
        }
		#endregion
		
		public override string DebugString()
		{
			// Angles are left out, and the unlabelled number after Min is the maximum.
			return "Quality: " + _Quality.ToString() + " Value: " + _value.ToString() + ", Min: " + _minValue.ToString() + ", " + _maxValue.ToString() + ", Avg " + _avgValue.ToString() + ";";
		}
	}
}
