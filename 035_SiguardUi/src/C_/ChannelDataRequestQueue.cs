/*
 * Queues channel-data requests and tracks the single request being served. Each Add method builds
 * a request with the queue's compression and hands it to AddRequest, returning the request if it
 * was queued or null if not. Add-channel and add-time requests are always queued; other types are
 * checked against the current job and may be rejected, trimmed to the part the job does not cover,
 * or accepted. GetNextMainJob makes the first queued main request current, and SetRequestFinished
 * or SetRequestAborted clears it and removes the request with the given handle.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    public class ChannelDataRequestQueue
    {
        /// <summary>
        /// The request being served, or null; it also stays in _channeldatarequests until it is
        /// finished or aborted.
        /// </summary>
        ChannelDataRequest _currentJob;
        List<ChannelDataRequest> _channeldatarequests = new List<ChannelDataRequest>();
        Int32 _Compression;

        public ChannelDataRequestQueue()
        {
            // Every request built by this queue uses this compression.
            _Compression = 7;
        }

        /// <summary>
        /// Returns null when the current job already covers the range; the returned request may
        /// have its From or To trimmed.
        /// </summary>
        public ChannelDataRequest AddMainRequest(Int64 From, Int64 To, Int32 Resolution, 
            IEnumerable<Int64> ChannelIds, Int32 PermanentNumber)
        {
            ChannelDataRequest request = new ChannelDataRequest(ChannelDataRequest.eRequestType.eMainRequest, From, To, Resolution, _Compression, ChannelIds,PermanentNumber);
            if (AddRequest(request))
            {
                return request;
            }
            else
                return null;
            
        }

        public ChannelDataRequest AddTimeRequest(Int64 From, Int64 To, Int32 Resolution,
            IEnumerable<Int64> ChannelIds, Int32 PermanentNumber)
        {
            ChannelDataRequest request = new ChannelDataRequest(ChannelDataRequest.eRequestType.eAddTimeRequest, From, To, Resolution, _Compression, ChannelIds, PermanentNumber);
            if (AddRequest(request))
            {
                return request;
            }
            else
                return null;

        }

        public ChannelDataRequest AddChannelRequest(Int64 From, Int64 To, Int32 Resolution, 
            Int64 ChannelId, Int32 PermanentNumber)
        {
            ChannelDataRequest request = new ChannelDataRequest(ChannelDataRequest.eRequestType.eAddChannelReqeust, From, To, Resolution, _Compression, ChannelId,PermanentNumber);
            if (AddRequest(request))
            {
                return request;
            }
            else
                return null;
            
        }

        public ChannelDataRequest AddTimeRequest(Int64 From, Int64 To, Int32 Resolution,
            Int64 ChannelId,Int32 PermanentNumber)
        {
            ChannelDataRequest request = new ChannelDataRequest(ChannelDataRequest.eRequestType.eAddTimeRequest, From, To, Resolution, _Compression, ChannelId, PermanentNumber);
            if (AddRequest(request))
            {
                return request;
            }
            else
                return null;

        }

        public ChannelDataRequest AddChannelRequest(Int64 From, Int64 To, Int32 Resolution,
            IEnumerable<Int64> ChannelIds, Int32 PermanentNumber)
        {
            ChannelDataRequest request = new ChannelDataRequest(ChannelDataRequest.eRequestType.eAddChannelReqeust, From, To, Resolution, _Compression, ChannelIds, PermanentNumber);
            if (AddRequest(request))
            {
                return request;
            }
            else
                return null;
            
        }

        /// <summary>
        /// Locks the list and then the current job, the same order AddRequest uses, before dropping
        /// both.
        /// </summary>
        public void Clear()
        {
            lock (_channeldatarequests)
            {
                if (_currentJob != null)
                {
                    lock (_currentJob)
                    {
                        _currentJob = null;
                    }
                }
                _channeldatarequests.Clear();
            }
        }

        /// <summary>
        /// True when no request is being served, which is when GetNextMainJob can start the next
        /// one.
        /// </summary>
        public Boolean ReadyForMainRequest()
        {
            if(_currentJob == null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clears the current job only if it is still the one read at the start and carries Handle,
        /// so a job that replaced it in the meantime is kept. It then removes the first queued
        /// request with Handle; an unknown handle changes nothing.
        /// </summary>
        public void SetRequestFinished(Int64 Handle)
        {
            ChannelDataRequest job = _currentJob;
            if (job != null)
            {
                lock (job)
                {
                    if (_currentJob == job && job.Handle == Handle)
                        _currentJob = null;
                }
            }

            lock (_channeldatarequests)
            {
                foreach (ChannelDataRequest crtold in _channeldatarequests)
                {
                    if (crtold.Handle == Handle)
                    {
                        _channeldatarequests.Remove(crtold);
                        // Leaving the loop right after Remove avoids enumerating a list that has
                        // just changed, which List<T> rejects with InvalidOperationException.
                        break; // important
                    }
                }
            }
        }



        /// <summary>
        /// Same steps as SetRequestFinished, for a request that did not complete.
        /// </summary>
        public void SetRequestAborted(Int64 Handle)
        {
            ChannelDataRequest job = _currentJob;
            if (job != null)
            {
                lock (job)
                {
                    if (_currentJob == job && job.Handle == Handle)
                        _currentJob = null;
                }
            }

            lock (_channeldatarequests)
            {
                foreach (ChannelDataRequest crtold in _channeldatarequests)
                {
                    if (crtold.Handle == Handle)
                    {
                        _channeldatarequests.Remove(crtold);
                        break; // important
                    }
                }
            }
        }

        /// <summary>
        /// Counts queued requests, including the one currently being served.
        /// </summary>
        public Int32 Count
        {
            get
            {
                return _channeldatarequests.Count;
            }
        }

        private ChannelDataRequest CurrentRequest
        {
            get
            {
                return _currentJob;
            }
        }

        public Int32 Compression
        {
            get
            {
                return _Compression;
            }
        }

        /// <summary>
        /// Returns the first queued main request, makes it current and marks it running so Merge
        /// leaves it alone; the request stays in the list. Returns null when there is none, leaving
        /// the current job unchanged.
        /// </summary>
        public ChannelDataRequest GetNextMainJob()
        {
            lock (_channeldatarequests)
            {
                if (_channeldatarequests.Count > 0)
                {
                    foreach (ChannelDataRequest crt in _channeldatarequests)
                    {
                        if(crt.Type == ChannelDataRequest.eRequestType.eMainRequest)
                        {
                            _currentJob = crt;
                            _currentJob.CurrentlyRunning = true;
                            return _currentJob;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Decides whether crdata is queued and may trim its range first; only requests that are
        /// neither add-channel nor add-time are checked against the current job.
        /// </summary>
        private Boolean AddRequest(ChannelDataRequest crdata)
        {
            lock (_channeldatarequests)
            {
                Boolean bAdd = false;
                if (crdata != null)
                {
                    if (crdata.Type == ChannelDataRequest.eRequestType.eAddChannelReqeust)
                    {
                        bAdd = true;
                    }
                    else if (crdata.Type == ChannelDataRequest.eRequestType.eAddTimeRequest)
                    {
                        bAdd = true;
                    }

                    if (!bAdd)
                    {
                        if (_currentJob == null)
                        {
                            bAdd = true;
                        }
                        else
                        {
                            lock (_currentJob)
                            {
                                if (_currentJob != null)
                                {
                                    // A current job spanning [0, 0] is discarded together with the
                                    // whole queue, and crdata is queued as the first request.
                                    if (_currentJob.From == 0 && _currentJob.To == 0)
                                    {
                                        _channeldatarequests.Clear();
                                        _currentJob = null;
                                        bAdd = true;
                                    }
                                    else if (_currentJob.Contains(crdata))
                                    {
                                        return false;
                                    }
                                    else
                                    {
                                        // Here crdata starts inside the current job, so its start
                                        // moves to the job's end. Example: job [100, 200] and
                                        // crdata [150, 300] give [200, 300], which is queued; an
                                        // open end of 2 still counts as a valid end.
                                        if (crdata.IntersectLeft(_currentJob))
                                        {
                                            crdata.From = _currentJob.To;
                                            if (crdata.From < crdata.To || crdata.To == 2)
                                            {
                                                _channeldatarequests.Add(crdata);
                                                return true;
                                            }
                                            return false;
                                        }
                                        // Here crdata ends inside the current job, so its end
                                        // moves to the job's start. Example: job [100, 200] and
                                        // crdata [50, 150] give [50, 100]; if no range is left,
                                        // the request is rejected.
                                        if (crdata.IntersectRight(_currentJob))
                                        {
                                            crdata.To = _currentJob.From;
                                            if (crdata.From < crdata.To)
                                            {
                                                _channeldatarequests.Add(crdata);
                                                return true;
                                            }
                                            return false;
                                        }   
                                    }
                                }
                                // No overlap with the current job, so crdata is queued unchanged.
                                bAdd = true;
                            }
                        }
                    }

                    if (bAdd)
                    {
                        _channeldatarequests.Add(crdata);
                    }
                    return bAdd;
                }
            }
            // A null request is never queued.
            return false;   
        }
    }
}
