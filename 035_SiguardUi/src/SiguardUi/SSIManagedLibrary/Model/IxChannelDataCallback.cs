namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    public interface IxChannelDataCallback
    {
        /// <summary>
        /// Receives data pushed by a channel requester once it is registered through setCallback.
        /// </summary>
        void OnReceive(IxChannelDataContainer container);
        /// <param name="MessageType">int as enumerator see "IxChannelDataRequester"</param>
        /// <param name="Message">arbitrary value depending on MessageType</param>
        void OnRequestMessage(long MessageType, long Message);
    }
}
