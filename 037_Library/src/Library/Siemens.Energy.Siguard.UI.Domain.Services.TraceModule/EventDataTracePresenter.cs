/*
 * Relays trace output from the injected data provider service into an event trace view. When the
 * view is ready, it fetches the trace provider named "MainEventProvider" and registers itself as
 * the callback. Each callback then forwards its entries to the view one at a time. dpService must
 * be injected before OnViewReady runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.CompositeUI;

using Siemens.Energy.Siguard.UI.Infrastructure.Interface;
using Siemens.Energy.Siguard.UI.Infrastructure.Library;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.UI.Domain.Services.TraceModule
{
    public class EventDataTracePresenter : Presenter<IEventDataTrace>, IxTraceCallback
    {
        private IDPService _dpservice;
        private IxTraceProvider _traceProvider;


        public override void OnViewReady()
        {
            base.OnViewReady();
            _traceProvider = _dpservice.GetTraceProvider("MainEventProvider");
            _traceProvider.SubscribeForTrace(this);
        }

        public override void OnCloseView()
        {
            // No provider was obtained if OnViewReady never ran, so unsubscribing is skipped.
            if (_traceProvider != null)
                _traceProvider.UnsubscribeForTrace();
            base.CloseView();
        }

        public void UpdateTrace(Dictionary<String, String> dic)
        {
            // Each key/value pair becomes one internal message, in the dictionary's enumeration
            // order.
            foreach (var de in dic)
                View.ShowInternalMessage(de.Key, de.Value);
        }

        public void UpdateTrace(List<String> messaged)
        {
            foreach (var m in messaged)
                View.ShowEvent(m);
        }


        [ServiceDependency]
        public IDPService dpService
        {
            set { _dpservice = value; }
        }
    }
}
