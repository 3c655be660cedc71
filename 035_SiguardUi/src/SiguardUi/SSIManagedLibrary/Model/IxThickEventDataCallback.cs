/*
 * Declares an event listener whose deliveries carry a handle, plus request status messages.
 */
namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    public interface IxThickEventDataCallback
    {
        void OnReceiveEvent(long handle, IxEventDataContainer container);
        void OnRequestMessage(long messageType, long message);
    }
}
