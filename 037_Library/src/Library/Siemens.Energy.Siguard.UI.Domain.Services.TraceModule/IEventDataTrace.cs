using System;
using SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.Services.TraceModule
{
    public interface IEventDataTrace
    {
        void ShowEvent(String Event);
        void ShowInternalMessage(String Key, String Message);
    }
}
