/*
 * Wraps an EventDataProvider and, each time it is invoked, asks it whether an extra dispatch is
 * needed and sends one if so.
 */
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public class SendExtraDispatchOnBusy
    {
        private EventDataProvider _eventDataProvider;

        public SendExtraDispatchOnBusy(EventDataProvider eventDataProvider)
        {
            _eventDataProvider = eventDataProvider;
        }

        /// <summary>
        /// The argument is ignored; the single-object signature matches delegates such as
        /// TimerCallback.
        /// </summary>
        public void CheckAndSendExtraDispatch(object dummy)
        {
            if (_eventDataProvider.IsExtraDispatchNeeded())
            {
                _eventDataProvider.SendDispatchEvent();
            }
        }

    }
}
