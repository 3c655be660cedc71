/*
 * Holds one measured sample of a channel: id, tick time, state bits, and a value and angle with
 * their average, minimum and maximum. Quality is derived from the state bits when state is set
 * through a constructor or the State setter. The getters build sign-corrected angles and Cartesian
 * parts from the stored polar values. The Analog, Digital and Phasor subclasses only change the
 * type tag and some getters. Copies and clones go through the IxChannelData constructor.
 */
using System;


namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
	public class ChannelData : IxChannelData, ICloneable, IxChannelDataRaw
	{
		protected long						_id;
		protected long						_time;
		protected long 						_state;
		protected eChannelDataQualityEnum 	_Quality;
		protected double					_value;
		protected double					_avgValue;
		protected double					_minValue;
    	protected double					_maxValue;
    	protected double					_angle;
    	protected double					_avgAngle;
    	protected double					_minAngle;
    	protected double					_maxAngle;
    	protected double					_dtime;
    	/// <summary>
    	/// Stays -1 unless it is set or copied from another sample.
    	/// </summary>
    	protected long							_refPhasorId 	= -1;
    	protected eChannelDataType				_type 			= eChannelDataType.Analog;
    		
    	/// <summary>
    	/// Leaves state at 0 and quality at the enum's default value without evaluating it.
    	/// </summary>
    	public  ChannelData()
    	{
    		
    	}

		~ChannelData()
		{
		}
		
        public ChannelData(long	Id, long Time, double val, double angle, long state)
        {
        	_id     = Id;
			_time   = Time;
			// Time is in ticks. The dTime getter recomputes this on every read, so this cached
			// copy is never what callers receive.
			_dtime	= SiguardTimeConverter.UtcDoubleFromUtcTicks(_time);
			_value 	= val;
			_angle  = angle;
			_state  = state;
			_Quality = evaluateQuality(_state);
        }

		/// <summary>
		/// Unlike the five-argument constructor, this one also copies the average, minimum and
		/// maximum values and angles, and the reference phasor id. It reads them through the
		/// source's properties, so overridden getters decide what is stored.
		/// </summary>
		public ChannelData(IxChannelData val)
        {
        	_id     = val.Id;
			_time   = val.Time;
			_dtime	= SiguardTimeConverter.UtcDoubleFromUtcTicks(_time);
			_type   = val.Type;
			_value 	= val.Value;
			_angle  = val.Angle;
			_avgValue = val.AvgValue;
			_minValue = val.MinValue;
			_maxValue = val.MaxValue;
			_avgAngle = val.AvgAngle;
			_minAngle = val.MinAngle;
			_maxAngle = val.MaxAngle;
			_refPhasorId = val.RefPhasorId;
			_state  = val.State;
			_Quality = evaluateQuality(_state);
		}

		public virtual string DebugString()
		{
			return "Abstract Class";
		}
		public virtual object Clone()
		{
			// Subclasses override this so that the copy keeps their own type.
			ChannelData doy = new ChannelData((IxChannelData)this);
			return doy;
		}
		
		#region PROPERTIES
		public virtual long			Id
		{
			get{	return _id; }
			// Zero and negative ids are ignored, and the previous id is kept.
			set { if (value > 0) _id = value; }
		}
		public virtual long			RefPhasorId
		{
			get { return _refPhasorId; }
			set { _refPhasorId = value; }
		}
		public virtual long			Time
		{
			get 		{ return _time; }
			set 		{ _time = value; }
		}
		public virtual double		dTime
		{
			get 		
			{ 
				// Recomputed from the tick time on every read, so it follows any later Time
				// assignment.
				_dtime = SiguardTimeConverter.UtcDoubleFromUtcTicks(_time); 
				return _dtime;
			}
		}
		public virtual long			State
		{
			get	{ return _state; }
			set 
			{ 
					_state = value; 
					// Quality has no setter, so after construction changing State is the only way
					// to update it.
					_Quality = evaluateQuality(_state);
			}
		}
		public virtual eChannelDataType		Type
		{
			get { return _type; }
			set { _type = value; }
		}
		public virtual eChannelDataQualityEnum	Quality
		{
			get	{ return _Quality; }
		}
		public virtual double				Value
		{
			get { return _value; }
			set { _value = value; }
		}
		public virtual double				AvgValue
		{
			get { return _avgValue; }
			set { _avgValue = value; }
		}
		public virtual double				MaxValue
		{
			get { return _maxValue; }
			set { _maxValue = value; }
		}
		public virtual double				MinValue
		{
			get { return _minValue; }
			set { _minValue = value; }
		}
		public virtual double				Angle
		{
			get 
			{ 
				// A negative magnitude is shown as a positive one turned by half a circle: with
				// value -5, a stored angle of 30 reads as 210 and 200 reads as 20. The average,
				// minimum and maximum angles follow the same rule, but it depends only on the sign
				// of the instantaneous value.
				if (_value < 0)
				{
					return (_angle  > 180) ? _angle-180 : _angle+180;
				}
				else
				{
					return _angle; 
				}
			}
			set { _angle = value; }
		}
		public virtual double				AvgAngle
		{
			get 
			{ 
				if (_value < 0)
				{
					return (_avgAngle  > 180) ? _avgAngle-180 : _avgAngle+180;
				}
				else
				{
					return _avgAngle; 
				}
			}
			set { _avgAngle = value; }
		}
		public virtual double				MaxAngle
		{
			get 
			{ 
				if (_value < 0)
				{
					return (_maxAngle  > 180) ? _maxAngle-180 : _maxAngle+180;
				}
				else
				{
					return _maxAngle; 
				}
			}
			set { _maxAngle = value; }
		}
		public virtual double				MinAngle
		{
			get 
			{ 
				if (_value < 0)
				{
					return (_minAngle  > 180) ? _minAngle-180 : _minAngle+180;
				}
				else
				{
					return _minAngle; 
				}
			}
			set { _minAngle = value; }
		}
		public virtual int					Discrete
		{
			get 						
			{ 
				// Convert.ToInt32 rounds to the nearest integer, with halves going to the even
				// one, so 2.5 gives 2 and 3.5 gives 4.
				return Convert.ToInt32(_value);
			}
			set 
			{ 
				_value = Convert.ToDouble(value); 
			}
		}
		public virtual bool					Digital
		{
			get 
			{ 
				// Any non-zero value, negative ones included, reads as true.
				return Convert.ToBoolean(_value); 
			}
			set 
			{ 
				_value = Convert.ToDouble(value); 
			}
		}
		
		public virtual double				Real
		{
			// Uses the stored angle, not the corrected getter. A negative value still gives the
			// same point, since -5 at 30 degrees equals 5 at 210.
			get	{ 	return (_value * Math.Cos(Math.PI * _angle/180)); 	}
		}
		public virtual double				AvgReal
		{
			get	{ 	return (_avgValue * Math.Cos(Math.PI * _avgAngle/180)); 	}
		}
		public virtual double				MinReal
		{
			get	{ 	return (_minValue * Math.Cos(Math.PI * _minAngle/180)); 	}
		}
		public virtual double				MaxReal
		{
			get	{ 	return (_maxValue * Math.Cos(Math.PI * _maxAngle/180)); 	}
		}
		public virtual double				Imag
		{
			get	{ 	return (_value * Math.Sin(Math.PI * _angle/180)); 	}
		}
		public virtual double				AvgImag
		{
			get	{ 	return (_avgValue * Math.Sin(Math.PI * _avgAngle/180)); 	}
		}
		public virtual double				MinImag
		{
			get	{ 	return (_minValue * Math.Sin(Math.PI * _minAngle/180)); 	}
		}
		public virtual double				MaxImag
		{
			get	{ 	return (_maxValue * Math.Sin(Math.PI * _maxAngle/180)); 	}
		}
		#endregion
		
		
		#region PUBLIC METHODS
		public virtual AnalogChannelData			toAnalogChannelData()
		{
			// Returns null unless the type tag matches. The result is a new copy, not this
			// instance.
			if (_type == eChannelDataType.Analog)
			{
				return new AnalogChannelData(this);
			}
			return null; 
		}
		public virtual DigitalChannelData			toDigitalChannelData()
		{
			if (_type == eChannelDataType.Digital)
			{
				return new DigitalChannelData(this);
			}
			return null;
		}
		public virtual PhasorChannelData			toPhasorChannelData()
		{
			if (_type == eChannelDataType.Phasor)
			{
				return new PhasorChannelData(this);
			}
			return null;
		}
		#endregion
		
		#region PROTECTED METHODS
		
		/// <summary>
		/// The groups are tested in order, so a state with bits from both groups reports PMU_ERROR.
		/// A state of 0 gives NO_ERROR.
		/// </summary>
		protected eChannelDataQualityEnum	evaluateQuality(long State)
		{
			if (hasBit(State, eChannelDataBits.PMUCommunicationError    ) ||        
				hasBit(State, eChannelDataBits.CollectorTimeOut         ) ||        
				hasBit(State, eChannelDataBits.PMUDataMissing           ) ||        
				hasBit(State, eChannelDataBits.DataNotFound             ) ||        
				hasBit(State, eChannelDataBits.Initialized              ))          
			{
				return eChannelDataQualityEnum.PMU_ERROR;
			} 
			else if (hasBit(State, eChannelDataBits.PMUError            ) ||        
					hasBit(State, eChannelDataBits.PMUNoSync           ) ||        
					hasBit(State, eChannelDataBits.PMUSyncClock1       ) ||        
					hasBit(State, eChannelDataBits.PMUSyncClock2       ) ||        
					hasBit(State, eChannelDataBits.PMUDataInvalid      ))          
			{
				return eChannelDataQualityEnum.DATA_INVALID_ERROR;
			}
			else 
			{
				return eChannelDataQualityEnum.NO_ERROR;
			}
		}

		protected bool	hasBit(long State, eChannelDataBits bit)
		{
			int position = (int)bit;
			// For bit position 3 the mask is 8, so the test is true whenever that single bit is
			// set, whatever the other bits are.
			long mask = (long)Math.Pow(2, position);
			if ((State & mask) == mask)
				return true;
			return false;
		}
		#endregion
	}
}
