/*
 * Tracks which event-data time ranges are already loaded and which pending requests still have to
 * fetch the rest. AddRequest turns the gaps in a wanted range into pending requests.
 * GetNextRequest makes the first pending request the running one, and FinishRequest records its
 * range as loaded and removes it. A right bound of 2 is handled apart: the gap search treats it as
 * Int64.MaxValue, and FinishRequest replaces it with the caller's MaxRight.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
	public class EventDataReqeustQueue
	{
		/// <summary>
		/// Stays in _requestList while it runs. AddRequest never reshapes it, and GetNextRequest
		/// returns null until FinishRequest, ClearRequest or Reset clears it.
		/// </summary>
		private EventDataRequest _currentRequest = null;
		private List<EventDataRequest> _requestList = new List<EventDataRequest>();
		private List<TimeRange> _loadedTimeRanges = new List<TimeRange>();

		public EventDataReqeustQueue()
		{
		}

		public void Reset()
		{
			_currentRequest = null;
			_loadedTimeRanges.Clear();
			_requestList.Clear();
		}

		/// <summary>
		/// Forgets data before Left. The running request is moved to start at Left, loaded ranges
		/// inside 0..Left are dropped, and ranges crossing Left are cut to start there. Removal is
		/// deferred because the list cannot change while foreach walks it.
		/// </summary>
		public void ClearCacheLeft(Int64 Left)
		{
			if (_currentRequest != null && _currentRequest.From < Left)
			{
				_currentRequest.From = Left;
			}
			List<TimeRange> removeList = new List<TimeRange>();

			TimeRange removeTR = new TimeRange(0, Left);
			foreach (TimeRange tr in _loadedTimeRanges)
			{
				if (removeTR.Contains(tr))
				{
					removeList.Add(tr);
				}
				else if (removeTR.IntersectLeft(tr))
				{
					tr.Left = Left;
				}
			}

			foreach (TimeRange remTr in removeList)
			{
				_loadedTimeRanges.Remove(remTr);
			}
		}

		public void AddRequest(TimeRange tr)
		{
			// get all ranges && requests which must be loaded for this request
			TimeRange testRange = new TimeRange(tr);

			List<TimeRange> holes = holesInRange(tr);
			if (holes.Count > 0)
			{
				foreach (TimeRange hole in holes)
				{
					bool newRequest = true;
					EventDataRequest holeReq = new EventDataRequest(hole.Left, hole.Right);

					// Any request, running or not, that contains the hole absorbs it. A pending
					// request that overlaps or lies inside the hole is widened to take it in. The
					// running request is never changed, so the hole is cut back to its edge
					// instead and still becomes a new request.
					foreach (EventDataRequest req in _requestList)
					{
						if (req.Contains(holeReq))
						{
							newRequest = false;
							break;
						}
						else
						{
							if (req.IntersectLeft(holeReq))
							{
								if (req == _currentRequest)
								{
									holeReq.To = req.From;
								}
								else
								{
									newRequest = false;
									req.From = holeReq.From;
								}
							}
							else if (req.IntersectRight(holeReq))
							{
								if (req == _currentRequest)
								{
									holeReq.From = req.To;
								}
								else
								{
									newRequest = false;
									req.To = holeReq.To;
								}
							}
							else if (holeReq.Contains(req) && req != _currentRequest)
							{
								req.From = holeReq.From;
								req.To = holeReq.To;
								newRequest = false;
							}
						}
					}

					if (newRequest)
					{
						// exception for "Request the oldest archive events" arrangement
						if (holeReq.From > holeReq.To && holeReq.To != 2 && holeReq.To != Int64.MinValue && holeReq.From != Int64.MaxValue)
						{
							// Puts the bounds in order when From exceeds To, except when To is 2
							// or Int64.MinValue or From is Int64.MaxValue.
							Int64 temp_to = holeReq.To;
							holeReq.To = holeReq.From;
							holeReq.From = temp_to;
						}
						_requestList.Add(holeReq);
					}
				}
			}
		}

		public void FinishRequest(Int64 Handle, Int64 MaxRight)
		{
			if (_currentRequest != null && _currentRequest.Handle == Handle)
			{
				_currentRequest = null;
			}
			lock (_requestList)
			{
				foreach (EventDataRequest req in _requestList)
				{
					if (req.Handle == Handle)
					{
						// A request whose To is 2 is recorded as loaded up to the caller's
						// MaxRight.
						if (req.To == 2)
						{
							addLoadedTimeRange(req.From, MaxRight);
						}
						else
						{
							addLoadedTimeRange(req.From, req.To);
						}
						// Removing inside the foreach works only because the loop breaks at once,
						// before the enumerator moves on.
						_requestList.Remove(req);
						break;
					}
				}
			}
		}

		public void ClearRequest()
		{
			_requestList.Clear();
			_currentRequest = null;
		}

		/// <summary>
		/// Coverage must come from a single loaded range, so a range spanning two separate loaded
		/// ranges still counts as a hole. A right bound of 2 always counts as a hole.
		/// </summary>
		public bool HasHole(TimeRange tr)
		{
			if (tr.Right == 2)
			{
				// hole in queue
				return true;
			}
			foreach (TimeRange loadedTimeRange in _loadedTimeRanges)
			{
				if (loadedTimeRange.Contains(tr))
				{
					return false;
				}
			}
			return true;
		}

		public EventDataRequest GetNextRequest()
		{
			// The chosen request stays in the list; only FinishRequest removes it.
			if (_currentRequest == null && _requestList.Count > 0)
			{
				_currentRequest = _requestList.First();
				return _currentRequest;
			}
			return null;
		}

		public EventDataRequest CurrentRequest
		{
			get { return _currentRequest; }
		}

		/// <summary>
		/// The first loaded range that the new one contains, lies inside or overlaps on either side
		/// is widened where needed, and the loop stops there. A new range is added only when
		/// nothing matches.
		/// </summary>
		private void addLoadedTimeRange(Int64 Left, Int64 Right)
		{
			TimeRange newRange = new TimeRange(Left, Right);
			bool addNew = true;
			foreach (TimeRange loadedRange in _loadedTimeRanges)
			{
				if (newRange.Contains(loadedRange))
				{
					loadedRange.Right = newRange.Right;
					loadedRange.Left = newRange.Left;
					addNew = false;
				}
				if (loadedRange.Contains(newRange))
				{
					addNew = false;
				}
				if (newRange.IntersectLeft(loadedRange))
				{
					loadedRange.Left = newRange.Left;
					addNew = false;
				}
				if (newRange.IntersectRight(loadedRange))
				{
					loadedRange.Right = newRange.Right;
					addNew = false;
				}
				if (!addNew)
				{
					break;
				}
			}
			if (addNew)
			{
				_loadedTimeRanges.Add(newRange);
			}
		}

		/// <summary>
		/// Works on a copy, so the caller's range is left unchanged.
		/// </summary>
		private List<TimeRange> holesInRange(TimeRange timeRange)
		{
			TimeRange tRange = new TimeRange(timeRange.Left, timeRange.Right);

			if (tRange.Right == 2)
			{
				tRange.Right = Int64.MaxValue;
			}

			bool Intersected = false;
			List<TimeRange> holes = new List<TimeRange>();
			foreach (TimeRange loadedRange in _loadedTimeRanges)
			{
				if (loadedRange.Contains(tRange))
				{
					// loaded TR contains tRange
					return holes;
				}
			}
			// An overlap on the right yields the hole from the loaded range's right edge to
			// tRange's right end. An overlap on the left yields the hole from tRange's left end to
			// the loaded range's left edge. Either hole is searched again recursively when it
			// differs from tRange at both ends, and tRange is then cut to end at the loaded
			// range's left edge. If Intersected was never set, what remains of tRange is one hole.
			foreach (TimeRange loadedRange in _loadedTimeRanges)
			{
				if (tRange.IntersectRight(loadedRange))
				{
					Intersected = loadedRange.Left <= tRange.Left;
					TimeRange rhsHole = new TimeRange(loadedRange.Right, tRange.Right);

					if (rhsHole.Left != tRange.Left && rhsHole.Right != tRange.Right)
					{
						List<TimeRange> rhsHoles = holesInRange(rhsHole);
						if (rhsHoles.Count > 0)
						{
							holes.AddRange(rhsHoles);
						}
					}
					else
					{
						holes.Add(rhsHole);
					}
					tRange.Right = loadedRange.Left;
				}
				else if (tRange.IntersectLeft(loadedRange))
				{
					Intersected = true;
					TimeRange lhsHole = new TimeRange(tRange.Left, loadedRange.Left);

					if (lhsHole.Left != tRange.Left && lhsHole.Right != tRange.Right)
					{
						List<TimeRange> lhsHoles = holesInRange(lhsHole);
						if (lhsHoles.Count > 0)
						{
							holes.AddRange(lhsHoles);
						}
					}
					else
					{
						holes.Add(lhsHole);
					}
					tRange.Right = loadedRange.Left;
				}
			}

			if (!Intersected)
			{
				holes.Add(tRange);
			}

			// Restores 2 as the right bound of holes that reached Int64.MaxValue.
			foreach (TimeRange tr in holes)
			{
				if (tr.Right == Int64.MaxValue)
				{
					tr.Right = 2;
				}
			}

			return holes;
		}

		public List<TimeRange> DebugLoaded()
		{
			return _loadedTimeRanges;
		}
		public List<EventDataRequest> DebugOpenRequests()
		{
			return _requestList;
		}
	}
}
