using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.CompositeUI.Utility;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.AlarmEventModule
{
	/// <summary>
	/// Presenter of the alarm list view.
	/// Registers itself at the alarm event service and passes
	/// the received events to the view.
	/// </summary>
    public class AlarmListViewPresenter : Presenter<IAlarmListView>, IxEventPresentationCallback
	{
		private IAlarmEventService m_AlarmEventService;
        /// <summary>
        /// The first OnReceive builds the list from AllEvents. Later calls apply only the AddEvents
        /// and DelEvents deltas.
        /// </summary>
        private bool _bFirst = true;

        //Wanted number of rows to be visible on the event list at all
        private long _maxNumberOfRows = 200;

        //Locator times
        private LocatorInformation _locator = null;

        //Message Parser
        private EventMessageProcessor _processor = EventMessageProcessor.Instance;

		[ServiceDependency]
        public IAlarmEventService M_AlarmEventService
		{
			set { this.m_AlarmEventService = value; }
		}

        public bool Online
        {
            get { return m_AlarmEventService.Online; }
        }
		/// <summary>
		/// Prepare the work item to run
		/// </summary>
		public override void OnViewReady()
		{
			base.OnViewReady();
        }

        /// <summary>
        /// Called before the view is closed
        /// </summary>
        public override void OnCloseView()
        {
            // This uses the same subscription type that Loaded registers with.
            m_AlarmEventService.RemoveClient(this, eEventSubscriptionType.eAlarms);

            base.CloseView();
        }

		/// <summary>
        /// Method used to call the service to get the new stContainer
		/// </summary>
        public void OnReceive(IxEventDataPresentationContainer container)
		{
            // The service is marked busy for the whole batch and released after EndUpdate.
            m_AlarmEventService.SetClientBusy(this, true);
            
            if (_bFirst)
            {
                //Build up database at loadup
                IxEventDataContainer container2 = container.AllEvents;
                
                // Tell the listview to stop arrange events automatically (helps to improve performance)
                base.View.StartUpdate(container2.Count);

                foreach (long t in container2.TimeStamps())
                {
                    object[] objRow = null;
                    foreach (IxEventData eventData in container2.Events(t))
                    {
                        _processor.Serialize(eventData, ref objRow);
                        // Populate the listView
                        base.View.AddRow(ref objRow);

                        //Reset obj for next row
                        objRow = null;
                    }
                }

                // Tell the listview to resume to arrange events automatically
                base.View.EndUpdate();
                // This is cleared only after the full load has been handed to the view.
                _bFirst = false;
            }
            else
            {
                // Deletions are applied before additions. An event listed in both sets therefore
                // ends up in the list.
                IxEventDataContainer contAdd = container.AddEvents;
                IxEventDataContainer contDel = container.DelEvents;

                // Tell the listview to stop arrange events automatically (helps to improve performance)
                base.View.StartUpdate(contAdd.Count + contDel.Count);

                //Remove old events
                foreach (long t in contDel.TimeStamps())
                {
                    // Each event starts with a null reference, so one row's array is never handed
                    // to the next Serialize call.
                    object[] objRow = null;
                    foreach (IxEventData eventData in contDel.Events(t))
                    {
                        _processor.Serialize(eventData, ref objRow);
                        // Populate the listView
                        base.View.RemoveRow(ref objRow);

                        //Reset obj for next row
                        objRow = null;
                    }
                }

                //Remove old range logig is merged at the lower adding loop
                foreach (TimeRange tr in container.DeleteTimeRange)
                {}

                //Add new events
                foreach (long t in contAdd.TimeStamps())
                {
                    object[] objRow = null;
                    foreach (IxEventData eventData in contAdd.Events(t))
                    {
                        _processor.Serialize(eventData, ref objRow);
                        // Populate the listView
                        base.View.AddRow(ref objRow);

                        //Reset obj for next row
                        objRow = null;
                    }
                }

                // Tell the listview to resume to arrange events automatically
                base.View.EndUpdate();
            }

            m_AlarmEventService.SetClientBusy(this, false);
		}

        #region EventSub and call backs
        /// <summary>
        /// Method to be called when the locator is change by the EventBroker event 'LocatorChanged'.
        /// Let the view update the frame and current position.
        /// The event is fired on TreeItemPresenter
        /// </summary>
        [EventSubscription("LocatorChanged", ThreadOption.UserInterface)]
        public void OnLocatorChange(object sender, DataEventArgs<LocatorInformation> dataEventArgs)
        {
            LocatorInformation oldLocator = _locator;
            _locator = dataEventArgs.Data;

            // The range is requested only for the first locator or when the left or right bound
            // moves. A move of CurrentLocator alone just updates the view. _maxNumberOfRows caps
            // the rows requested.
            if (oldLocator == null || (_locator.LeftLocator != oldLocator.LeftLocator || _locator.RightLocator != oldLocator.RightLocator))
                m_AlarmEventService.SetShownRange(this, _locator.LeftLocator, _locator.RightLocator, _maxNumberOfRows);

            View.LocatorChanged(_locator.CurrentLocator);
        }
        #endregion

		public void Loaded()
		{
            // IxEvent Connection. Has to be set before ConnectXMlMessage to get the notification
            m_AlarmEventService.AddClient(this, eEventSubscriptionType.eAlarms);
            // Storing the service's locator here means a later LocatorChanged with the same bounds
            // does not request the range again.
            _locator = m_AlarmEventService.Locator;

            View.LocatorChanged(_locator.CurrentLocator);
		}

        public void SetClientBusy(bool busy)
        {
            m_AlarmEventService.SetClientBusy(this, busy);
        }
    }
}
