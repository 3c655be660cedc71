using System;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    /// <summary>
    /// Holds different time variables used by SSI interface.
    /// </summary>
    public class SsiTimeDefinition
    {
        /// <summary>
        /// eNow and eFuture are markers stored in tick fields, so real timestamps of 1 or 2 ticks
        /// cannot be told apart from them.
        /// </summary>
        public const long eNotDefined = 0;///<Not defined.
        public const long eNow = 1;       ///<Now.
        public const long eFuture = 2;    ///<Future.
    }
    /// <summary>
    /// Holds some custom functions to convert date, time and other inteferences.
    /// </summary>
    public static class SiguardTimeConverter
    {

        /// <summary>
        /// Doubles in this class are seconds since 1970-01-01 00:00. This is that point in ticks,
        /// 621,355,968,000,000,000.
        /// </summary>
        private static readonly long _StartDate = new DateTime(1970, 01, 01).Ticks;
        private static readonly DateTime _StartDateTime = new DateTime(1970, 01, 01);
        /// <summary>
        /// Ticks per second: 10,000,000, so 1.5 seconds is 15,000,000 ticks.
        /// </summary>
        private static readonly double _Multiplier = 10000000.0;

        /// <summary>
        /// Returns the actual DateTime as Utc <see cref="Int64"/> number. One second has 10,000,000 Ticks.
        /// </summary>
        public static long Now
        {
            get
            {
                // Lies 100,000 ticks, that is 10 ms, before the current UTC time.
                return DateTime.UtcNow.Ticks - 100000 ;
            }
        }

        private static long _UtcDelta
        {
            get
            {
                // The local offset in ticks, read anew on each call, so UTC+1 gives
                // 36,000,000,000. Conversions always use the current offset, even for dates in
                // another daylight-saving period.
                return DateTime.Now.Ticks - DateTime.UtcNow.Ticks;
            }
        }

        /// <summary>
        /// Returns <see cref="DateTime"/> in UTC-Time based on SSI Tick Value <paramref name="Ticks"/>.
        /// Works with utc time.
        /// </summary>
        /// <param name="Ticks">SSI based time value in UTC-Time.</param>
        /// <returns><see cref="DateTime"/> in UTC-Time based upon Tick Value.</returns>
        public static System.DateTime UtcDateTimeFromUtcTicks(long Ticks)
        {
            // Clamping keeps the DateTime constructor from throwing for out-of-range ticks. The
            // returned Kind is Unspecified.
            Ticks = Math.Max(Ticks, DateTime.MinValue.Ticks);
            Ticks = Math.Min(Ticks, DateTime.MaxValue.Ticks);

            return new System.DateTime(Ticks);
        }
        /// <summary>
        /// Returns <see cref="DateTime"/> in UTC-Time based on Tick Value.
        /// Wokrs with local time as parameter.
        /// </summary>
        /// <param name="Ticks">SSI based time value.</param>
        /// <returns><see cref="DateTime"/> in UTC-Time based upon Tick Value.</returns>
        public static System.DateTime UtcDateTimeFromLocalTicks(long Ticks)
        {
            Ticks = Math.Max(Ticks, DateTime.MinValue.Ticks);
            Ticks = Math.Min(Ticks, DateTime.MaxValue.Ticks);

            return new System.DateTime(Ticks - _UtcDelta);
        }
        /// <summary>
        /// Returns a <see cref="DateTime"/> based with Time unit SsiTime.
        /// </summary>
        /// <param name="date"><see cref="double"/> to be converted to <see cref="DateTime"/>.</param>
        /// <returns><see cref="DateTime"/>.</returns>
        public static DateTime UtcDateTimeFromUtcDouble(double date)
        {
            // Unlike the tick overloads, this does not clamp, so out-of-range values throw
            // ArgumentOutOfRangeException.
            return new System.DateTime(UtcTickFromUtcDouble(date));
        }
        /// <summary>
        /// Returns Time in UtcDouble based on Datetime
        /// </summary>
        /// <param name="time"><see cref="DateTime"/> to be converted to UtcTicks</param>
        /// <returns><see cref="double"/></returns>
        public static double UtcDoubleFromUtcDateTime(DateTime time)
        {
            return SiguardTimeConverter.UtcDoubleFromUtcTicks(time.Ticks);
        }

        public static double UtcDoubleFromLocalDateTime(DateTime time)
        {
            return SiguardTimeConverter.UtcDoubleFromLocalTicks(time.Ticks);
        }

        public static double UtcDoubleFromUtcTicks(long  Ticks)
        {
            double result;

            Ticks = Math.Max(Ticks, DateTime.MinValue.Ticks);
            Ticks = Math.Min(Ticks, DateTime.MaxValue.Ticks);

            // The cast makes the subtraction run in double. _StartDate plus 15,000,000 ticks gives
            // 1.5.
            result = (Ticks - (double)_StartDate) / _Multiplier;
            return result;
        }

        public static double LocalDoubleFromUtcTicks(long Ticks)
        {
            double result;

            Ticks = Math.Max(Ticks, DateTime.MinValue.Ticks);
            Ticks = Math.Min(Ticks, DateTime.MaxValue.Ticks);

            result = (Ticks + SiguardTimeConverter._UtcDelta - (double)_StartDate) / _Multiplier;
            return result;
        }

        public static double UtcDoubleFromLocalTicks(long Ticks)
        {
            double result;

            Ticks = Math.Max(Ticks, DateTime.MinValue.Ticks);
            Ticks = Math.Min(Ticks, DateTime.MaxValue.Ticks);

            result = (Ticks - SiguardTimeConverter._UtcDelta - (double)_StartDate) / _Multiplier;
            return result;
        }

        public static string EventListLocalDateTimeString(long UtcTime)
        {
            // ToLocalTime treats an Unspecified DateTime as UTC, so the stored ticks are read as
            // UTC.
            DateTime dt = UtcDateTimeFromUtcTicks(UtcTime).ToLocalTime();
            // Milliseconds follow a colon, not a dot. The short date after them depends on the
            // current culture.
            string str = dt.ToString("HH:mm:ss:fff ");
            str += dt.ToShortDateString();
            return str;
        }

        public static string EventListISOLocalTimeString(long UtcTime)
        {
            DateTime dt = UtcDateTimeFromUtcTicks(UtcTime).ToLocalTime();
            string str = dt.ToString("HH:mm:ss.fff");
            return str;
        }

        public static string EventListISOLocalDateString(long UtcTime)
        {
            DateTime dt = UtcDateTimeFromUtcTicks(UtcTime).ToLocalTime();
            string str = dt.ToString("yyyy-MM-dd");
            return str;
        }

        /// <summary>
        /// Returns the corresponding UtcTick based on a given <paramref name="Date"/>. 
        /// </summary>
        /// <param name="Date"><see cref="double"/> in local timeformat.</param>
        /// <returns>TickFormat</returns>
        public static long UtcTickFromLocalDouble(double Date)
        {
            long result;
            // Convert.ToInt64 rounds to nearest, with halves to even. It throws OverflowException
            // when the product is beyond the long range.
            result = _StartDate + Convert.ToInt64(Date * _Multiplier);
            return result - _UtcDelta;
        }
        /// <summary>
        /// Returns the corresponding UtcTick based on a given <paramref name="Date"/>. 
        /// </summary>
        /// <param name="Date"><see cref="double"/> in utc timeformat.</param>
        /// <returns>TickFormat</returns>
        public static long UtcTickFromUtcDouble(double Date)
        {
            long result;
            result = _StartDate + Convert.ToInt64(Date * _Multiplier);
            return result;
        }
        public static double UtcDoubleFromLocalDouble(double Date)
        {
            long t = _StartDate + Convert.ToInt64(Date * _Multiplier);
            t = Math.Max(t, DateTime.MinValue.Ticks);
            t = Math.Min(t, DateTime.MaxValue.Ticks);
            Date = (t - _UtcDelta - (double)_StartDate) / _Multiplier;
            return Date;
        }

        /// <summary>
        /// Returns a debug String if tick-Value is special.
        /// </summary>
        /// <returns>Returns a debug String if tick-Value is special.</returns>
        public static string DebugStringUtc(long Tick)
        {
            // Marker values are reported before conversion, so they are never shown as dates near
            // year 1.
            if (Tick == SsiTimeDefinition.eFuture)
            {
                return "Future!";
            }
            if (Tick == SsiTimeDefinition.eNow)
            {
                return "Now!";
            }
            DateTime dat = UtcDateTimeFromUtcTicks(Tick);

            return (dat.ToShortDateString() + ":" + dat.ToShortTimeString() + ":" + dat.Second +
                ":" + dat.Millisecond.ToString()) + ";";
        }

        public static string DebugStringLocal(long Tick)
        {
            if (Tick == SsiTimeDefinition.eFuture)
            {
                return "Future!";
            }
            if (Tick == SsiTimeDefinition.eNow)
            {
                return "Now!";
            }
            DateTime dat = UtcDateTimeFromLocalTicks(Tick);

            return (dat.ToShortDateString() + ":" + dat.ToShortTimeString() + ":" + dat.Second +
                ":" + dat.Millisecond.ToString()) + ";";
        }

        public static string DebugStringUtc(double dTime)
        {
            DateTime dat;
            string result = "";
            try
            {
                 dat = UtcDateTimeFromUtcTicks(UtcTickFromUtcDouble(dTime));

                result += (dat.ToShortDateString() + ":" + dat.ToShortTimeString() + ":" + dat.Second +
                    ":" + dat.Millisecond.ToString()) + ";";
            }
            catch (Exception)
            {
                // Any conversion failure yields an empty string instead of an exception.
                return result;
            }
            return result;
        }

        /// <summary>
        /// Convert SIGUARD's value to windows-internal-value.
        /// NOTE: internal is 1970.1.1.....
        /// </summary>
        /// <param name="Ticks">SIGUARD's value as long</param>
        public static long TicksToMilliseconds(long Ticks)
        {
            // The integer division runs before the double conversion and cuts toward zero, so
            // 15,999 ticks give 1 ms.
            double tmp = Ticks / 10000;
            return Convert.ToInt64(tmp);
        }

        public static long MillisecondsToTicks(long Milliseconds)
        {
            // Convertion goes like this:
            // Milliseconds * 10000 = Ticks
            return Milliseconds * 10000;
        }
    }
}
