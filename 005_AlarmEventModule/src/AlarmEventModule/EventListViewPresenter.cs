/*
 * Connects the alarm event service to the event list view. After the view loads, Loaded registers
 * this presenter as an event client and pushes the service's current locator to the view. The
 * service then calls OnReceive. Its first call is treated as a full snapshot and later calls as
 * deltas, and each is applied inside a StartUpdate/EndUpdate batch while the client is marked
 * busy. Locator and dock-state broker events arrive on the UI thread. They either change the range
 * requested from the service or make the view recheck its time frame.
 */
using System;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Siemens.Energy.Siguard.UI.Infrastructure.Library;
using Microsoft.Practices.CompositeUI.Utility;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Microsoft.Practices.CompositeUI.Services;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface;
using Microsoft.Practices.CompositeUI.SmartParts;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using WeifenLuo.WinFormsUI.Docking;

namespace Siemens.Energy.Siguard.UI.Domain.AlarmEventModule
{
    #region BusyEventArg stuff

    /// <summary>
    /// Event handler that is used to communicate when the Data Grid View is busy.
    /// </summary>
    public delegate void BusyEventHandler(object sender, BusyEventArgs e);
    
    #endregion

    public class EventListViewPresenter : Presenter<IEventListView>, IxEventPresentationCallback
    {
        private IAlarmEventService m_AlarmEventService;

        private LocatorInformation _locator;
        /// <summary>
        /// True until the first OnReceive, which loads container.AllEvents instead of applying add
        /// and delete lists.
        /// </summary>
        private bool _bFirst = true;
        /// <summary>
        /// Row limit passed to the service with every new shown range.
        /// </summary>
        private long _maxNumberOfRows = 200;
        /// <summary>
        /// Shared instance that turns each IxEventData into the object array read by the view's row
        /// methods.
        /// </summary>
        private EventMessageProcessor _processor = EventMessageProcessor.Instance;

        #region Service Dependencies

        [ServiceDependency]
        public IAlarmEventService M_AlarmEventService
        {
            set {m_AlarmEventService = value; }
        }

        #endregion

        /// <summary>
        /// Boolean which returns the online status of this client 
        /// </summary>
        public bool Online
        {
            get
            {
                return m_AlarmEventService.Online;
            }
        }

        /// <summary>
        /// Virtual method from the base presenter, which is called when the view is ready.
        /// </summary>
        public override void OnViewReady()
        {
            base.OnViewReady();
        }

        /// <summary>
        /// Virtual method from the base presenter, which is called when the view is closed.
        /// </summary>
        public override void OnCloseView()
        {
            // unsibscribe incident management client
            m_AlarmEventService.RemoveClient(this, eEventSubscriptionType.eEvents);
            base.CloseView();
        }
                        
        public void OnReceive(IxEventDataPresentationContainer container)
        {
            // Marks this client busy for the whole batch. The last line of the method clears it.
            m_AlarmEventService.SetClientBusy(this, true);

            if (_bFirst)
            {
                    IxEventDataContainer allEvents = container.AllEvents;

                    base.View.StartUpdate(allEvents.Count);
                    foreach (long ts in allEvents.TimeStamps())
                    {
                        // obj is null for each Serialize call and is reset after AddRow, so the
                        // next event does not start from the array already handed to the view.
                        object[] obj = null;
                        foreach (IxEventData eventData in allEvents.Events(ts))
                        {
                            _processor.Serialize(eventData, ref obj);
                            base.View.AddRow(ref obj);
                            obj = null;
                        }
                    }
                    base.View.EndUpdate();
                    _bFirst = false;
            }
            else
            {
                IxEventDataContainer addEvents = container.AddEvents;
                IxEventDataContainer delEvents = container.DelEvents;

                base.View.StartUpdate(addEvents.Count + delEvents.Count);

                // Deletions are applied before additions. An event that is both deleted and added
                // in one update therefore ends up in the list.
                foreach (long ts in delEvents.TimeStamps())
                {
                    object[] obj = null;
                    foreach (IxEventData eventData in delEvents.Events(ts))
                    {
                        _processor.Serialize(eventData, ref obj);
                        base.View.RemoveRow(ref obj);
                        obj = null;                                                
                    }
                }
                foreach (TimeRange timeRange in container.DeleteTimeRange)
                {
                    long right = timeRange.Right;
                    // An eMaxTime right bound is widened to long.MaxValue, so the view's inclusive
                    // check removes every row from Left onward.
                    if (timeRange.Right == (long)eEventTimeRange.eMaxTime)
                        right = long.MaxValue;
                    base.View.RemoveRowsInTimeRange(timeRange.Left, right);
                }

                foreach (long ts in addEvents.TimeStamps())
                {
                    object[] obj = null;
                    foreach (IxEventData eventData in addEvents.Events(ts))
                    {
                        _processor.Serialize(eventData, ref obj);
                        base.View.AddRow(ref obj);
                        obj = null;
                    }
                }
                
                base.View.EndUpdate();

            }
            m_AlarmEventService.SetClientBusy(this, false);
        }

        #region EventBroker events

        /// <summary>
        /// Event Listener for locator changed, pass the changed time to the loader
        /// </summary>
        [EventSubscription("LocatorChanged", ThreadOption.UserInterface)]
        public void OnLocatorChange(object sender, DataEventArgs<LocatorInformation> dataEventArgs)
        {
            // The previous locator shows what changed. On the first event there is none, so the
            // shown range is always sent.
            LocatorInformation oldLocator = _locator;

            _locator = dataEventArgs.Data;

            // A new range, with _maxNumberOfRows passed along, is requested only when the left or
            // right locator moved.
            if( oldLocator == null || _locator.LeftLocator != oldLocator.LeftLocator || _locator.RightLocator != oldLocator.RightLocator )
                m_AlarmEventService.SetShownRange(this, _locator.LeftLocator, _locator.RightLocator, _maxNumberOfRows);
            
            // The view gets the new current locator on mouse up, or when Left has grown since the
            // previous event.
            if (_locator.MouseUp || (oldLocator != null && _locator.Left > oldLocator.Left))
                base.View.LocatorChanged(_locator.CurrentLocator);
        }

        [EventSubscription("SmartPartDockStateChanged", ThreadOption.UserInterface)]
        public void OnDockStateChanged(object sender, EventArgs e)
        {
            // Only a floating window whose tab text equals this view's title counts, so dock
            // changes of other smart parts are ignored.
            DockContentHandler handler = (DockContentHandler)sender;
            if (handler.IsFloat)
            {
                if (handler.TabText == base.View.GetTitle())
                {
                    base.View.DockStateChanged();
                }
            }
        }
        #endregion

        public void Loaded()
        {
            // Called from the view's Load handler once the sort timer exists. The view starts with
            // the service's current locator instead of waiting for a LocatorChanged event.
            m_AlarmEventService.AddClient(this, eEventSubscriptionType.eEvents);
            _locator = m_AlarmEventService.Locator;
            base.View.LocatorChanged(_locator.CurrentLocator);
        }

        public void SetClientBusy(bool busy)
        {
            m_AlarmEventService.SetClientBusy(this, busy);
        }
    }
}
