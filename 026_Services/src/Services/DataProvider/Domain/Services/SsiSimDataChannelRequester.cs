/*
 * A channel requester that talks to a shared SsiSimProcessor instead of a server. Each instance
 * registers itself with the processor as the callback key. The processor's worker therefore calls
 * OnReceive and OnRequestMessage on it, and it forwards those calls to the callback given at
 * construction or by setCallback. Start and the ranged Add calls store the range and pass a newly
 * incremented handle to the processor. Busy is set by Start and cleared by Stop or by any request
 * message. Dispose stops the request and unregisters the instance.
 */
using System.Collections.Generic;

using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;



namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public class SsiSimDataChannelRequester : SSIManagedLibrary.IxChannelDataRequester, SSIManagedLibrary.IxChannelDataCallback
    {
        private SsiSimProcessor _processor;
        private SSIManagedLibrary.IxChannelDataCallback _callback;
        private long _TimeTo;
        private long _TimeFrom;
        private long _CurrentTime;
        private long _Resolution;
        private bool _busy;
        private long _handle;

        public void OnRequestMessage(long messagetype, long message)
        {
            // Any message clears the busy flag, including the connected message sent on
            // construction or by setCallback, and it is cleared even when no callback is set.
            _busy = false;
            if (_callback != null)
            {
                _callback.OnRequestMessage(messagetype, message);
            }
        }

        public bool Busy()
        {
            return _busy;
        }

        public void OnReceive(SSIManagedLibrary.IxChannelDataContainer container)
        {
            if (_callback != null)
            {
                // Only updated while a callback is set; it takes the latest time in the container.
                _CurrentTime = container.MaxTime;
                _callback.OnReceive(container);
            }
        }

        public SsiSimDataChannelRequester(SsiSimProcessor processor, SSIManagedLibrary.IxChannelDataCallback callback)
        {
            _callback = callback;
            _processor = processor;
            _processor.addRequester(this);
            // The connection is reported synchronously, so the callback hears it before the
            // constructor returns.
            OnRequestMessage(SsiResponseMessageTypes.mtConnected, 0);
        }

        public SsiSimDataChannelRequester(SsiSimProcessor processor)
        {
            _processor = processor;
            _processor.addRequester(this);
        }

        /// <summary>
        /// PermanentId is not passed on, so this overload behaves exactly like the three-argument
        /// one.
        /// </summary>
        public long Start(long TimeFrom, long TimeTo, long Resolution, int PermanentId)
        {
            _TimeFrom = TimeFrom;
            _TimeTo = TimeTo;
            _CurrentTime = _TimeTo;
            _Resolution = Resolution;
            _busy = true;
            // Handles are per instance and start at 1: the first Start returns 1, and the next
            // incrementing call returns 2.
            _processor.start(this, _TimeFrom, _TimeTo, _Resolution, ++_handle);

            return _handle;
        }

        public long Start(long TimeFrom, long TimeTo, long Resolution)
        {
            _TimeFrom = TimeFrom;
            _TimeTo = TimeTo;
            _CurrentTime = _TimeTo;
            _Resolution = Resolution;
            _busy = true;
            _processor.start(this, _TimeFrom, _TimeTo, _Resolution, ++_handle);

            return _handle;
        }

        public void Stop()
        {
            _busy = false;
            _processor.stop(this);
        }

        public long Add(long ChannelId, int ChannelOptions)
        {
            // If either bound is 0, no ranged start has happened yet, so the channel is only
            // listed and data waits for a later start. With a stored range, the channel joins
            // under the current handle, which is not incremented here.
            if (_TimeFrom != 0 && _TimeTo != 0)
            {
                _processor.add(this, ChannelId, _TimeFrom, _TimeTo, _handle);
            }
            else
            {
                _processor.add(this, ChannelId);
            }

            // Returns -1 rather than a handle, whichever branch ran.
            return -1;
        }

        public long Add(long ChannelId, int ChannelOptions, long TimeFrom, long TimeTo, int PermanentId)
        {
            _TimeFrom = TimeFrom;
            _TimeTo = TimeTo;
            // Each call increments the handle, so a later unranged Add reuses this handle and this
            // range.
            _processor.add(this, ChannelId, TimeFrom, TimeTo, ++_handle);

            return _handle;
        }

        public long Add(List<long> ChannelId, List<int> ChannelOptions, long TimeFrom, long TimeTo, int PermanentId)
        {
            _TimeFrom = TimeFrom;
            _TimeTo = TimeTo;
            // One handle covers the whole list, so in the processor all these ids join the same
            // request or the same beside entry; ChannelOptions is not read.
            ++_handle;
            foreach (long id in ChannelId)
            {
                _processor.add(this, id, TimeFrom, TimeTo, _handle);
            }

            return _handle;
        }

        public long Remove(long ChannelId)
        {
            _processor.remove(this, ChannelId);

            return -1;
        }

        public void Clear()
        {
            _processor.clear(this);
        }

        public void setCallback(SSIManagedLibrary.IxChannelDataCallback callback)
        {
            _callback = callback;
            // Sends the connected message at once, which also clears Busy.
            OnRequestMessage(SsiResponseMessageTypes.mtConnected, 0);
        }

        public void Dispose()
        {
            // Stops first, so the processor also drops the beside ranges, then removes the
            // registration. After that the processor ignores Add or Start from this instance.
            _processor.stop(this);
            _processor.removeRequester(this);
        }
    }
}
