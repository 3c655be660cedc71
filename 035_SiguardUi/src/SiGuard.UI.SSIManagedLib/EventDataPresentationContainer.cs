/*
 * Keeps the current set of events together with the events added and deleted since a consumer last
 * read them. Reading AllEvents, AddEvents, DelEvents or DeleteTimeRange only raises flags. The
 * next change through AddEventContainer, AddAlarmContainer, DeleteEvents or DeleteEvent calls
 * checkUpdate, which first empties the flagged change lists. The change lists therefore describe
 * what happened since the last read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
	public class EventDataPresentationContainer : IxEventDataPresentationContainer
	{
		/// <summary>
		/// Set by property reads and consumed by checkUpdate.
		/// </summary>
		private bool								_bClearAddEvents = false;
		private bool								_bClearDeleteEvents = false;
		private EventDataContainer					_events = new EventDataContainer();
		private EventDataContainer					_addEvents = new EventDataContainer();
		private EventDataContainer					_deleteEvents = new EventDataContainer();
		private List<TimeRange>						_deletes = new List<TimeRange>();
		
		#region CONSTRUCTOR/DESTRUCTOR
		public EventDataPresentationContainer()
		{}

		~EventDataPresentationContainer()
		{}
		#endregion
		
		#region PUBLIC METHODS
		public bool		AddEventContainer(IxEventDataContainer container)
		{
			checkUpdate();
			bool bRet = false;
			// Only the delta against the current events is recorded as added and merged in. The
			// delta container is emptied once it has been copied into both.
			IxEventDataContainer difAdd = _events.Delta(container); 
			if (difAdd != null)
			{
				_addEvents.AddEventContainer(difAdd);
				_events.AddEventContainer(difAdd);
				difAdd.Clear();
			}
			bRet = true;
			return bRet;
		}

		/// <summary>
		/// Unlike AddEventContainer, this replaces the whole current set with the incoming
		/// container. Before that it works out added and deleted entries from the deltas in both
		/// directions.
		/// </summary>
		public bool		AddAlarmContainer(IxEventDataContainer container)
		{
			checkUpdate();
			bool bRet = false;
			lock(_events)
			{
				IxEventDataContainer difAdd = _events.Delta(container);
				IxEventDataContainer difDelete = container.Delta(_events);
				_addEvents.AddEventContainer(difAdd);
				if (difDelete.Count > 0)
				{ 
					IxEventDataContainer dif = difDelete.Delta(_addEvents);
					_addEvents.Clear();
					_addEvents.AddEventContainer(dif);
					IxEventDataContainer dif2 = _addEvents.Delta(difDelete);
					_deleteEvents.Clear();
					_deleteEvents.AddEventContainer(dif2);
					dif.Clear();
					dif2.Clear();
				}
				
				// The current set ends up equal to the incoming container, whatever the deltas
				// held.
				_events.Clear();
				_events.AddEventContainer(container);
				bRet = true;
			}
			return bRet;
		}

		/// <summary>
		/// The flags are not reset here, so a pending flag still empties the change lists on the
		/// next change.
		/// </summary>
		public void		Clear()
		{
			_addEvents.Clear();
			_deleteEvents.Clear();
			_deletes.Clear();
			_events.Clear();
		}
		
		public void	DeleteEvents(TimeRange range)
		{
			checkUpdate();
			// The range is kept for readers of DeleteTimeRange. The removed events themselves are
			// not copied to the deleted list.
			_deletes.Add(range);
			lock (_events)
			{
				_events.DeleteEvents(range);
			}
		}

		public void	DeleteEvent(IxEventData data)
		{
			checkUpdate();
			// An event not in the current set is ignored and not reported as deleted.
			if (_events.Contains(data))
			{
				_events.DeleteEvent(data);
				_deleteEvents.AddEvent(data);
			}
		}
		#endregion

		#region PUBLIC PROPERTIES
		public IxEventDataContainer AllEvents
		{
			get 
			{
				// Reading the full set marks both change lists as consumed.
				_bClearAddEvents = true; 
				_bClearDeleteEvents = true;
				return _events; 
			}
		}
		
		public IxEventDataContainer AddEvents
		{
			get 
			{ 
				lock (_addEvents)
				{
					_bClearAddEvents = true;
					return _addEvents; 
				}
			}
		}
		public IxEventDataContainer	DelEvents
		{
			get
			{
				_bClearDeleteEvents = true;
				return _deleteEvents;
			}
		}
		public IEnumerable<TimeRange>	DeleteTimeRange
		{
			get
			{
				lock (_deletes)
				{
					_bClearDeleteEvents = true;
					return _deletes;
				}
			}
		}
		#endregion
		
		#region COLLECTION PROPERTIES
		public long	LastUpdate
		{
			get { return _events.LastUpdate; }
		}
		
		public long	MaxTime
		{
			get { return _events.MaxTime; }
		}
		
		public long	MinTime
		{
			get { return _events.MinTime; }
		}
		
		public long	Count
		{
			get { return _events.Count; }
		}
		#endregion
		
		#region PRIVATE METHODS
		
		/// <summary>
		/// Runs before every change, so lists that were already read are emptied rather than
		/// extended.
		/// </summary>
		private void	checkUpdate()
		{
			if (_bClearAddEvents)
			{
				_addEvents.Clear();
				_bClearAddEvents = false;
			}
			
			if (_bClearDeleteEvents)
			{
				_deleteEvents.Clear();
				_deletes.Clear();
				_bClearDeleteEvents = false;
			}
		}
		#endregion
	}
}
