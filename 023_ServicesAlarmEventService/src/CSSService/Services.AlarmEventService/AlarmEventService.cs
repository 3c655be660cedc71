/*
 * AlarmEventService sits between presentation clients and an event data provider taken from the
 * injected DP service. AddClient and RemoveClient forward subscriptions to that provider, keep a
 * list of the callbacks, and count subscriptions to all events. An AlarmIndicator is created by
 * the StartAlarmEventNotification broker event and subscribes itself as a client. It is stopped
 * when another client subscribes to all events and restarted when that count falls back to zero.
 * While it runs, new events reach Notification and are republished as AlarmEventNotification. A
 * second provider handle registered for configuration changes feeds OnReceiveEvent, and broker
 * events keep the locator and online flag current.
 */
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
  public class AlarmEventService : IAlarmEventService, IxEventDataCallback
  {
    #region members

    private IDPService m_DPService;
    private IxEventDataProvider _eventDataProvider;
    private List<IxEventPresentationCallback> _eventPresentationCallbacks;
    private LocatorInformation _locator;
    private bool _online;
    private AlarmIndicator _alarmIndicator;
    /// <summary>
    /// Counts current eEvents subscriptions, including the alarm indicator's own while it runs.
    /// </summary>
    private int _alarmClientCount;
    private IxEventDataProvider _EventDataProviderConfigChange;
    /// <summary>
    /// Newest MaxTime seen from a configuration-change container; starts at zero.
    /// </summary>
    private long _lastTimeConfigChange;

    [ServiceDependency]
    public IDPService M_DPService
    {
      set
      {
        // The container sets this dependency, and the setter fills the provider handles. Until
        // then AddClient, RemoveClient and SetClientBusy do nothing.
        m_DPService = value;
        _locator = m_DPService.CurrentLocator;
        _eventDataProvider = m_DPService.GetEventDataProvider("MainEventProvider");

         _EventDataProviderConfigChange = m_DPService.GetEventDataProvider("MainEventProvider");
        // Registers this object for configuration changes, which arrive through OnReceiveEvent.
        _EventDataProviderConfigChange.SubscribeConfigChange(this,eEventSubscriptionType.eEvents);

      }
    }

    #endregion

    #region constructor

    public AlarmEventService()
    {
      _eventPresentationCallbacks = new List<IxEventPresentationCallback>();
      _alarmClientCount = 0;
    }

    #endregion

    /// <summary>
    /// The callback is registered with the provider before it is recorded locally. Only eEvents
    /// subscriptions change the count. Example: the indicator is running (count 1) and a view
    /// subscribes, so the count becomes 2 and the indicator is stopped. Its own RemoveClient then
    /// brings the count back to 1.
    /// </summary>
    public void AddClient(IxEventPresentationCallback callback, eEventSubscriptionType eventSubType)
    {
      if (null != _eventDataProvider)
      {
        _eventDataProvider.Subscribe(callback, eventSubType);
        _eventPresentationCallbacks.Add(callback);
        if (eEventSubscriptionType.eEvents == eventSubType)
        {
          ++_alarmClientCount;
          //stop the alarm indicator when someone, but the alarm indicator, subscribes to all events
          if (callback != _alarmIndicator && null != _alarmIndicator && _alarmIndicator.Running)
          {
            _alarmIndicator.Stop();
          }
        }
      }
    }

    /// <summary>
    /// Callers must pass the same subscription type they used in AddClient, or the count drifts.
    /// Example: the last view is removed, the count becomes 0 and the indicator is not running, so
    /// it starts again. Its AddClient sets the count to 1.
    /// </summary>
    public void RemoveClient(IxEventPresentationCallback callback, eEventSubscriptionType eventSubType)
    {
      if (null != _eventDataProvider)
      {
        _eventPresentationCallbacks.Remove(callback);
        _eventDataProvider.Unsubscribe(callback);

        if (eEventSubscriptionType.eEvents == eventSubType)
        {
          --_alarmClientCount;
          //start the alarm indicator when the last user, other than the alarm indicator, is removed
          if (callback != _alarmIndicator && 0 == _alarmClientCount && null != _alarmIndicator && !_alarmIndicator.Running)
          {
            _alarmIndicator.Start();
          }
        }
      }
    }

    public void SetShownRange(IxEventPresentationCallback callback, long top, long bottom, long rows)
    {
      _eventDataProvider.SetShownRange(callback, top, bottom, rows);
    }

    public void SetClientBusy(IxEventPresentationCallback callback, bool busy)
    {
      if (null != _eventDataProvider)
      {
        _eventDataProvider.SetClientBusy(callback, busy);
      }
    }

    public LocatorInformation Locator
    {
      get
      {
        return _locator;
      }
    }

    public bool Online
    {
      get
      {
        return _online;
      }
    }

    /// <summary>
    /// Called by AlarmIndicator when new events arrive. The service's own type is passed on as the
    /// event's data.
    /// </summary>
    public void Notification(eEventSubscriptionType eventSubType)
    {
      if (null != AlarmEventNotification)
      {
        var eventArgs = new DataEventArgs<eEventSubscriptionType>(eventSubType);
        AlarmEventNotification(this, eventArgs);
      }
    }

    public void NotificationStopped()
    {
      if (null != EventAlarmEventNotificationStopped)
      {
        EventAlarmEventNotificationStopped(this, new System.EventArgs());
      }
    }

    #region event handlers

    [EventSubscription("LocatorChanged", ThreadOption.UserInterface)]
    public void OnLocatorChange(object sender, DataEventArgs<LocatorInformation> dataEventArgs)
    {
      _locator = dataEventArgs.Data;
    }

    [EventSubscription("SiguardContextChanged", ThreadOption.UserInterface)]
    public void OnSiguardContextChange(object sender, DataEventArgs<bool> eventArgs)
    {
      _online = eventArgs.Data;
    }
    #endregion

    #region IDisposable Members

    public void Dispose()
    {
      // Stops configuration-change callbacks before the clients are released.
      _EventDataProviderConfigChange.UnsubscribeConfigChange(this);

      if (null != _alarmIndicator && _alarmIndicator.Running)
      {
        _alarmIndicator.Stop();
      }
      if (null != _eventDataProvider)
      {
        // The list is copied first because each RemoveClient call removes from it while the loop
        // runs. Each removal is counted as an eEvents subscription.
        IxEventPresentationCallback[] presentationCallbacks = new IxEventPresentationCallback[_eventPresentationCallbacks.Count];
        _eventPresentationCallbacks.CopyTo(presentationCallbacks);

        foreach (IxEventPresentationCallback callback in presentationCallbacks)
        {
          RemoveClient(callback, eEventSubscriptionType.eEvents);
        }
      }
    }

    #endregion

    /// <summary>
    /// Runs on a background thread. The indicator is built and started only on the first call, and
    /// later calls are ignored.
    /// </summary>
    [EventSubscription("StartAlarmEventNotification", ThreadOption.Background)]
    public void OnStartAlarmEventNotification(object sender, System.EventArgs eventArgs)
    {
      if (_alarmIndicator == null)
      {
        _alarmIndicator = new AlarmIndicator(this);
        _alarmIndicator.Start();
      }
    }

    #region events
    [EventPublication("AlarmEventNotification", PublicationScope.Global)]
    public event System.EventHandler<DataEventArgs<eEventSubscriptionType>> AlarmEventNotification;

    [EventPublication("AlarmEventNotificationStopped", PublicationScope.Global)]
    public event System.EventHandler<System.EventArgs> EventAlarmEventNotificationStopped;

    [EventPublication("ConfigurationChanged", PublicationScope.Global)]
    public event System.EventHandler<System.EventArgs> eventConfigurationChanged;

    #endregion
    #region IXEventDataCallback

    /// <summary>
    /// A configuration change is reported only when the container is non-empty and newer than the
    /// last one seen. Example: with 100 stored, MaxTime 150 stores 150, raises ConfigurationChanged
    /// and then tells the DP service. A second container with MaxTime 150 is then ignored.
    /// </summary>
    public void OnReceiveEvent(IxEventDataContainer container)
    {
      if (container != null && container.Count > 0 && container.MaxTime > _lastTimeConfigChange)
      {
        _lastTimeConfigChange = container.MaxTime;
        eventConfigurationChanged(this, new System.EventArgs());

        m_DPService.OnConfigurationChange();
      }
    }
    #endregion


  }
}
