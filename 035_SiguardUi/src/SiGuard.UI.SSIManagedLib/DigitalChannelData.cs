/*
 * Digital channel sample stored as a double. The setters clamp every value field to 0 or 1, and
 * the Cartesian getters treat the sample as a real number with no phase.
 */
namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
	public class DigitalChannelData : ChannelData
	{
		#region CONSTRUCTORS
		public override object Clone()
		{
			DigitalChannelData data = new DigitalChannelData((IxChannelData)this);
			return data;
		}
		
		public DigitalChannelData()
		{
			_type		= eChannelDataType.Digital;
		}
		/// <summary>
		/// The constructors assign base fields directly rather than using the setters below, so an
		/// input value of 5 stays 5. Only the setters clamp.
		/// </summary>
		public DigitalChannelData(IxChannelData val)
			: base(val)
        {
        	_type		= eChannelDataType.Digital;
        }
        public DigitalChannelData(long Id, long Time, double val, double angle, long state)
        	: base(Id, Time, val, angle, state)
        {
        	_type		= eChannelDataType.Digital;
        }
        #endregion
        
        #region PROPERTIES
        public override double	Value
		{
			get { return _value; }
			// Any non-zero input, such as 0.3 or -2, is stored as 1.
			set { if (0 == value) _value = 0; else _value = 1; }
		}
        public override double	MinValue
		{
			get { return _minValue; }
			set { if (0 == value) _minValue = 0; else _minValue = 1; }
		}
        public override double	MaxValue
		{
			get { return _maxValue; }
			set { if (0 == value) _maxValue = 0; else _maxValue = 1; }
		}      
        public override double	AvgValue
		{
			get { return _avgValue; }
			set { if (0 == value) _avgValue = 0; else _avgValue = 1; }
		}
		
		public override double	Real
		{
			// Real is the stored value and Imag is 0 whatever the angle. The minimum, maximum and
			// average parts are all fixed at 0.
			get	{ 	return _value; }
		}
		public override double	Imag
		{
			get	{ 	return 0; }
		}
		public override double	MinReal
		{
			get	{ 	return 0; }
		}
		public override double	MinImag
		{
			get	{ 	return 0; }
		}
		public override double	MaxReal
		{
			get	{ 	return 0; }
		}
		public override double	MaxImag
		{
			get	{ 	return 0; }
		}
		public override double	AvgReal
		{
			get	{ 	return 0; }
		}
		public override double	AvgImag
		{
			get	{ 	return 0; }
		}
		#endregion
		
		public override string DebugString()
		{
			return "Quality: " + _Quality.ToString() + " Value: " + _value.ToString() + ", Min: " + _minValue.ToString() + ", " + _maxValue.ToString() + ", Avg " + _avgValue.ToString() + ";";
		}
	}
}
