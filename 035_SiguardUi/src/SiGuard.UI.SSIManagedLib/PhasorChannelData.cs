/*
 * Phasor channel sample with the same storage, quality and sign-corrected angles as ChannelData,
 * but with the type tag set to Phasor in each constructor.
 */
namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
	public class PhasorChannelData : ChannelData
	{
		#region CONSTRUCTORS
		public override object Clone()
		{
			PhasorChannelData data = new PhasorChannelData((IxChannelData)this);
			return data;
		}
		
		public PhasorChannelData()
		{
			_type		= eChannelDataType.Phasor;
		}
		
		public PhasorChannelData(IxChannelData val)
			: base (val)
        {
        	_type		= eChannelDataType.Phasor;
        }
		
        public PhasorChannelData(long Id, long Time, double val, double angle, long state)
        	: base (Id, Time, val, angle, state)
        {
        	_type		= eChannelDataType.Phasor;
        }
        #endregion
        
        #region PROPERTIES
        /// <summary>
        /// Delegates to the base getter and setter, so a negative value still reads with its angle
        /// shifted by 180.
        /// </summary>
        public override double				Angle
		{
			get { return base.Angle; }
			set { base.Angle = value; }
		}
        #endregion
		
		public override string DebugString()
		{
			// Prints the stored angle, not the sign-corrected one that Angle returns.
			return "Quality: " + _Quality.ToString() + " Value: " + _value.ToString() + " Angle: " + _angle.ToString() + ", Min: " + _minValue.ToString() + ", " + _maxValue.ToString() + ", Avg " + _avgValue.ToString() + ";";
		}

	}

}
