/*
 * View contract for event tracing: plain event strings, and internal messages as key and text
 * pairs.
 */
using System;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.Services.TraceModule
{
    public interface IEventDataTrace
    {
        void ShowEvent(String Event);
        void ShowInternalMessage(String Key, String Message);
    }
}
