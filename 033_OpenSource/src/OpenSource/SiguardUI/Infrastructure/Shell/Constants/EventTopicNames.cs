/*
 * Re-exposes the interface layer's event topic constants in the shell namespace by inheritance,
 * adding nothing.
 */
using Siemens.Energy.Siguard.UI.Infrastructure.Interface.Constants;

namespace Siemens.Energy.Siguard.UI.Infrastructure.Shell.Constants
{
    public class EventTopicNames : Siemens.Energy.Siguard.UI.Infrastructure.Interface.Constants.EventTopicNames
    {
    }
}
