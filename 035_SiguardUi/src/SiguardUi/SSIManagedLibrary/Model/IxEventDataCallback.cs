/*
 * Declares a one-method listener that is handed an IxEventDataContainer of events; unlike the
 * thick variant, it receives no handle.
 */
namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    // ****************************************************************************
    // for object callback processing 
    // ****************************************************************************
    public interface IxEventDataCallback
    {
        void OnReceiveEvent(IxEventDataContainer container);
    }
}
