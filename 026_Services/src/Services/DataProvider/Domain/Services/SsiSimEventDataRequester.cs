/*
 * Event requester that feeds its callers from a local SSIEventSimulator instead of a server. The
 * simulator is given this object as its callback, and OnReceiveEvent and OnRequestMessage pass
 * each call on to every registered callback in registration order. Start hands a fresh handle and
 * the range to the simulator. Stop and ManagedDispose halt it, which sends a finished message
 * through the same fan-out.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public class SsiSimEventDataRequester : SSIManagedLibrary.IxEventDataRequester, SSIManagedLibrary.IxThickEventDataCallback
    {
        private SSIEventSimulator _Simulator;
        private List<SSIManagedLibrary.IxThickEventDataCallback> _callBacks = new List<SSIManagedLibrary.IxThickEventDataCallback>();

        public SsiSimEventDataRequester()
        {
            _Simulator = new SSIEventSimulator(this);
        }

        public SsiSimEventDataRequester(SSIManagedLibrary.IxThickEventDataCallback callBack)
        {
            _Simulator = new SSIEventSimulator(this);
            // A callback already in the list is not added again, so it hears each event once.
            if (!_callBacks.Contains(callBack))
            {
                _callBacks.Add(callBack);
            }
        }

        public void setCallback(SSIManagedLibrary.IxThickEventDataCallback callBack)
        {
            if (!_callBacks.Contains(callBack))
            {
                _callBacks.Add(callBack);
            }
        }
        long nHandle = 1;

        public long Read(long Time, int PermanentNumber)
        {
            // Returns -2 at once; no single-time read takes place.
            return -2;
        }
        public long Start(long TimeFrom, long TimeTo, int PermanentNumber)
        {
            long Handle = createHandle();
            _Simulator.Start(TimeFrom, TimeTo, Handle);
            return Handle;
        }
        public void Stop()
        {
            _Simulator.Stop();
        }
        public void ManagedDispose()
        {
            _Simulator.Stop();
        }

        public void OnReceiveEvent(long RequestID, SSIManagedLibrary.IxEventDataContainer container)
        {
            foreach (var item in _callBacks)
            {
                item.OnReceiveEvent(RequestID, container);
            }
        }
        public void OnRequestMessage(long Message, long m)
        {
            foreach (var item in _callBacks)
            {
                item.OnRequestMessage(Message, m);
            }
        }
        private long createHandle()
        {
            // Handles cycle modulo 900: the first call returns 2, 899 is followed by 0, then 1 and
            // 2 again.
            return (nHandle = (nHandle + 1) % 900);
        }
    }
}
