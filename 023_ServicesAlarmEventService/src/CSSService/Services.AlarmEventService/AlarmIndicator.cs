/*
 * AlarmIndicator is a presentation callback that, while started, subscribes to all events through
 * the alarm event service. It asks the service to publish a notification whenever an update
 * carries added events. Stop unsubscribes it and publishes the stopped notification.
 */
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;



namespace Siemens.Energy.Siguard.UI.Domain.Services
{
  public class AlarmIndicator : IxEventPresentationCallback
  {
    #region members

    private IAlarmEventService m_AlarmEventService;
    private bool _running;
    bool _bFirst = true;

    #endregion

    #region constructor

    public AlarmIndicator()
    {
  
    }

    public AlarmIndicator(IAlarmEventService alarmEventService)
    {
      m_AlarmEventService = alarmEventService;
    }

    #endregion

    public bool Running
    {
      get
      {
        return _running;
      }
    }

  
    public void Start()
    {
      // Resetting this on every Start means the first container after each subscription is
      // consumed without notifying.
      _bFirst = true;
      m_AlarmEventService.AddClient(this, eEventSubscriptionType.eEvents);
      _running = true;
    }

    public void Stop()
    {
      m_AlarmEventService.RemoveClient(this, eEventSubscriptionType.eEvents);
      _running = false;
      m_AlarmEventService.NotificationStopped();
    }

    #region PresentationUpdateCallback Members
    
    public void OnReceive(IxEventDataPresentationContainer container)
    {
      if (_bFirst == true)
      {
        var eventContainer = container.AllEvents;
        _bFirst = false;
        return;
      }
      
      var addContainer = container.AddEvents;

      // Only added events trigger a notification, and a container with any number of them causes
      // exactly one call.
      if (addContainer.Count > 0)
      {
        m_AlarmEventService.Notification(eEventSubscriptionType.eEvents);
      }
    }
      
    #endregion
  }
}
