/*
 * Holds a requested time window and decides whether another window overlaps it, so that
 * overlapping requests can be merged into one. A stored value of 2 counts as Int64.MaxValue in
 * every comparison, and the To setter and Merge store Int64.MaxValue back as 2. Merging is skipped
 * while the request is marked as running.
 */
using System;
using System.Linq;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
	public class EventDataRequest
	{
		private bool	_bRunning = false;
		private long	_timeFrom;
		private long	_timeTo;
		private long	_handle;
		
		#region CONSTRUCTORS
		public EventDataRequest(long TimeFrom, long TimeTo)
			{
			_timeFrom	 = TimeFrom;
			_timeTo		 = TimeTo;
			}
		#endregion
		
		#region PROPERTIES
		public long		Handle
		{
			get	{ return _handle; } 
			set	{ _handle = value; }
		}
		
		public bool		CurrentlyRunning
		{
			get	{ return _bRunning; } 
			set	{ _bRunning = value; }
		}
		
		public long		From
		{
			get	{ return _timeFrom; } 
			set	{ _timeFrom = value; }
		}
		public long		To
		{
			get	{ return _timeTo; } 
			set	
			{ 
				_timeTo = value;
				if (_timeTo == Int64.MaxValue)
					_timeTo = (long)2;
			} 
		}
		#endregion
		
		#region PUBLIC METHODS
		/// <summary>
		/// Determine if the data request impacts the existing request.
		/// </summary>
		public bool	Intersects(EventDataRequest cdrData)
		{
			if (Contains(cdrData))
			{
				return true;
			}
			if (IntersectRight(cdrData))
			{
				return true;
			}
			if (IntersectLeft(cdrData))
			{
				return true;
			}
			return false;
		}
		
		public bool	Contains(EventDataRequest cdrData)
		{
			if (futureCheck(From) <=  futureCheck(cdrData.From))
				if (futureCheck(To) >= futureCheck(cdrData.To)  || futureCheck(To) == Int64.MaxValue)
				{	
					return true;
				}
			return false;
		}
		public bool	IntersectRight(EventDataRequest cdrData)
		{
			// For this [10, 20] and other [15, 30], 20 lies within 15..30, so this is true and
			// Intersects reports an overlap.
			if (futureCheck(_timeTo) <= futureCheck(cdrData.To) && futureCheck(_timeTo) >= futureCheck(cdrData.From))
			{
				return true;
			}
			return false;
		}
		public bool	IntersectLeft(EventDataRequest cdrData)
		{
			if (futureCheck(cdrData.From) <= futureCheck(_timeFrom) && futureCheck(cdrData.To) >= futureCheck(_timeFrom))
			{
				return true;
			}
			return false;
		}
		
		public void	Merge(EventDataRequest cdrData)
		{
			// Widens the window to cover both, so merging [10, 20] with [15, 30] gives [10, 30].
			// If either To is 2, the result is Int64.MaxValue, which the setter stores as 2.
			if (!_bRunning)
			{
				To        = Math.Max(futureCheck(To), futureCheck(cdrData.To));
				_timeFrom = Math.Min(futureCheck(From), futureCheck(cdrData.From));
				if (_timeFrom == Int64.MaxValue)
					_timeFrom = 2;
			}
		}
		#endregion

		/// <summary>
		/// Maps 2 to Int64.MaxValue so it sorts after every other time. Any other value passes
		/// through unchanged.
		/// </summary>
		private long	futureCheck(long value)
		{
			if (value == (long)2)
				return Int64.MaxValue;
			return value;
		}
	}
}
