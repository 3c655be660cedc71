/*
 * Describes one channel-data retrieval: a time range, resolution, compression, channel list,
 * request type, permanent number and a handle that is assigned later. The time value 2 marks an
 * open end. futureCheck maps it to Int64.MaxValue before any comparison, and the To setter and
 * Merge store 2 instead of Int64.MaxValue. Contains, IntersectLeft and IntersectRight are what
 * ChannelDataRequestQueue uses to reject or trim requests, and Merge widens a range to the union
 * of two.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    public class ChannelDataRequest
    {
        /// <summary>
        /// Main Time request should be the most recent.
        /// </summary>
        public enum eRequestType { eMainRequest = 0, eAddChannelReqeust = 1, eAddTimeRequest = 2, eRemoveRequest = 3 };

        /// <summary>
        /// Set when the queue hands the request out; Merge leaves a running request unchanged.
        /// </summary>
        Boolean _bRunning;
        Int64 _timeFrom;
        Int64 _timeTo;
        Int32 _compression;
        Int64 _resolution;

        /// <summary>
        /// Identifier that the queue matches in SetRequestFinished and SetRequestAborted; it is
        /// zero until set.
        /// </summary>
        Int64 _handle;
        List<Int64> _Channels = new List<Int64>();
        ChannelDataRequest.eRequestType _eRequestType;
        Int32 _permNum;

        /// <summary>
        /// Builds a request with no channels, so the Channel property would throw on it.
        /// </summary>
        public ChannelDataRequest(ChannelDataRequest.eRequestType type, Int64 TimeFrom, Int64 TimeTo,
            Int32 Resolution, Int32 Compression,Int32 PermanentNumber)
        {
            _eRequestType = type;
            _resolution = Resolution;
            _compression = Compression;
            _timeFrom = TimeFrom;
            _timeTo = TimeTo;
            _permNum = PermanentNumber;
        }

        /// <summary>
        /// The ids are copied into the request's own list, so later changes to the caller's
        /// sequence are not seen here.
        /// </summary>
        public ChannelDataRequest(ChannelDataRequest.eRequestType type, Int64 TimeFrom, Int64 TimeTo,
            Int32 Resolution, Int32 Compression, IEnumerable<Int64> ChannelIds, Int32 PermanentNumber)
        {
            _eRequestType = type;
            _resolution = Resolution;
            _compression = Compression;
            _timeFrom = TimeFrom;
            _timeTo = TimeTo;
            _permNum = PermanentNumber;
            _Channels.AddRange(ChannelIds);
        }

        public ChannelDataRequest(ChannelDataRequest.eRequestType type, Int64 TimeFrom, Int64 TimeTo,
            Int32 Resolution, Int32 Compression, Int64 ChannelId, Int32 PermanentNumber)
        {
            _eRequestType = type;
            _resolution = Resolution;
            _compression = Compression;
            _timeFrom = TimeFrom;
            _timeTo = TimeTo;
            _permNum = PermanentNumber;
            _Channels.Add(ChannelId);
        }

        public Int64 Handle
        {
            set
            {
                _handle = value;
            }
            get
            {
                return _handle;
            }
        }

        public Boolean CurrentlyRunning
        {
            set
            {
                _bRunning = value;
            }
            get
            {
                return _bRunning;
            }
        }

        public Int64 From
        {
            set
            {
                _timeFrom = value;
            }
            get
            {
                return _timeFrom;
            }
        }

        public Int64 To
        {
            set
            {
                _timeTo = value;
                // Int64.MaxValue is stored as 2 so that an open end has a single stored form; f
                // turns it back for comparisons.
                if (_timeTo == long.MaxValue)
                    _timeTo = 2;
            }
            get
            {
                return _timeTo;
            }
        }

        public Int64 Resolution
        {
            get
            {
                return _resolution;
            }
        }
        public Int32 Compression
        {
            get
            {
                return _compression;
            }
        }

        /// <summary>
        /// Returns one entry per channel, all equal to Compression; for example, three channels
        /// with compression 7 give [7, 7, 7].
        /// </summary>
        public List<Int32> MultiCompression
        {
            get
            {
                List<Int32> multi = new List<Int32>();
                foreach (Int64 channel in _Channels)
                {
                    multi.Add(_compression);
                }

                return multi;
            }
        }
        /// <summary>
        /// Channels for this request Retrieval
        /// </summary>
        public List<Int64> Channels
        {
            // Returns the live list, so changes made through it alter the request.
            get
            {
                return _Channels;
            }
        }

        /// <summary>
        /// Get First Channel (Special Search and sort Requests)
        /// </summary>
        public Int64 Channel
        {
            // First() throws InvalidOperationException when the request has no channels.
            get
            {
                return _Channels.First();
            }
        }

        public Int32 PermanentId
        {
            get
            {
                return _permNum;
            }
        }
        /// <summary>
        /// Type of Request EMAINREQUEST is only used for first Request
        /// </summary>
        public ChannelDataRequest.eRequestType Type
        {
            get
            {
                return _eRequestType;
            }
        }

        /// <summary>
        /// True when the ranges overlap in any of the three ways checked below; an open end counts
        /// as Int64.MaxValue.
        /// </summary>
        public Boolean Intersects(ChannelDataRequest cdrData)
        {
            if (Contains(cdrData))
            {
                return true;
            }
            if (IntersectRight(cdrData))
            {
                return true;
            }
            if (IntersectLeft(cdrData))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when this range covers cdrData's range; for example, [100, 2] contains [150, 300]
        /// because 2 compares as Int64.MaxValue.
        /// </summary>
        public Boolean Contains(ChannelDataRequest cdrData)
        {
            if (f(From) <= f(cdrData.From))
            {
                if (f(To) >= f(cdrData.To) || f(To) == Int64.MaxValue)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when this request's end falls inside cdrData's range, for example [50, 150] against
        /// [100, 200].
        /// </summary>
        public Boolean IntersectRight(ChannelDataRequest cdrData)
        {
            if (f(_timeTo) <= f(cdrData.To) && f(_timeTo) >= f(cdrData.From))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when this request's start falls inside cdrData's range, for example [150, 300]
        /// against [100, 200].
        /// </summary>
        public Boolean IntersectLeft(ChannelDataRequest cdrData)
        {
            if (f(cdrData.From) <= f(_timeFrom) && f(cdrData.To) >= f(_timeFrom))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Widens this range to the union of both ranges unless the request is running. Example:
        /// [100, 200] merged with [150, 300] gives [100, 300]; if either end is open, the result
        /// ends at 2.
        /// </summary>
        public void Merge(ChannelDataRequest cdrData)
        {
            if (!_bRunning)
            {
                _timeTo = (f(To) == Int64.MaxValue || f(cdrData.To) == Int64.MaxValue) ? 2 : Math.Max(To, cdrData.To);
                _timeFrom = Math.Min(f(From), f(cdrData.From));
                // When both starts are open the minimum is Int64.MaxValue, which is stored back as
                // 2.
                if (_timeFrom == Int64.MaxValue)
                    _timeFrom = 2;
            }
        }

        private Int64 f(Int64 value)
        {
            return futureCheck(value);
        }

        // helper function
        private Int64 futureCheck(Int64 value)
        {
            if (value == 2)
            {
                return Int64.MaxValue;
            }
            return value;
        }
    }
}
