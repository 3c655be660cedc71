/*
 * Declares an event requester that reports through an IxThickEventDataCallback and reads either at
 * a single time or over a range. Also declares a listener that receives
 * IxEventDataPresentationContainer updates.
 */
namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    // ****************************************************************************
    // interface for accessing EventData
    // ****************************************************************************
    public interface IxEventDataRequester
    {
        void setCallback(IxThickEventDataCallback callBack);
        long Read(long Time, int PermanentNumber);
        long Start(long TimeFrom, long TimeTo, int PermanentNumber);
        void Stop();

        void ManagedDispose();
    }

    public interface IxEventPresentationCallback
    {
        void OnReceive(IxEventDataPresentationContainer container);
    }
}
