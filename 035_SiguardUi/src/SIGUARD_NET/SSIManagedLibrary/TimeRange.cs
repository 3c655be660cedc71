/*
 * Holds a time span as two tick values, Left and Right, where the small values eNow and eFuture
 * act as open ends. Every comparison goes through f, which ranks both sentinels above any real
 * time. Add and Join pass their results back through g, so such a top end is stored as eFuture.
 */
using System;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
	public class TimeRange
	{
		public long Left;
		public long Right;

		public TimeRange()
		{
		}

        public TimeRange(TimeRange tr)
		{
            Left = tr.Left;
            Right = tr.Right;
		}

        /// <summary>
        /// Ctor for Timerange based on time. Left and right are swapped if needed.
        /// </summary>
        /// <param name="left">Actually the left (from) time.</param>
        /// <param name="right">Actually the right (to) time.</param>
		public TimeRange(long left, long right)
		{
            // Orders the ends under f, so a sentinel lands in Right. For example, (eFuture, 100)
            // gives Left 100 and Right eFuture. Equal ends take the else branch, which stores the
            // same values.
            if (this.f(left) < this.f(right))
            {
                Left = left;
                Right = right;
            }
            else
            {
                Left = right;
                Right = left;
            }
        }
		~TimeRange()
		{
		}

        public void Add(TimeRange tr)
        {
            // Widens this range to cover tr. Right takes the later end under f, so an open end in
            // either range keeps the result open. Left takes the raw smaller value.
            Left  = g(Math.Min(tr.Left, Left));
			Right = g(Math.Max(this.f(tr.Right), this.f(Right)));
		}
        public bool Intersects(TimeRange tr)
        {
            if ( (this.Contains(tr) == true)
                || (this.IntersectRight(tr) == true)
                || (this.IntersectLeft(tr) == true))
            {
                return true;
            }
            return false;
        }

        public bool Contains(TimeRange tr)
        {
            if ( (f(this.Left) <= f(tr.Left)) && ((this.Right == SsiTimeDefinition.eFuture) || ( (f(this.Right) >= f(tr.Right))) ))
            {
                return true;
            }
            return false;
        }
        public bool IntersectLeft(TimeRange tr)
        {
            if ( (f(this.Left) <= f(tr.Left)) && (f(this.Right) >= f(tr.Left) ))
            {
                return true;
            }
            return false;
        }

        public bool IntersectRight(TimeRange tr)
        {
            if ( (f(this.Right) >= f(tr.Right)) && (f(this.Left) <= f(tr.Right) ))
            {
                return true;
            }
            return false;
        }
        public TimeRange Join(TimeRange tr)
        {
            // Returns the overlap of the two ranges: the later start and the earlier end. For
            // example, [10,50] and [30,eFuture] give [30,50].
            long newLeft = Math.Max(f(tr.Left), f(Left));
            long newRight = Math.Min(f(tr.Right), f(Right));
            return new TimeRange(g(newLeft), g(newRight));
        }

        public long Delta()
		{
			return Math.Abs(f(Right) - f(Left));
		}

        /// <summary>
        /// Maps eNow and eFuture to long.MaxValue so that they compare as later than any real time.
        /// </summary>
        private long f(long input)
        {
            if (input == SsiTimeDefinition.eNow)
            {
                return long.MaxValue;
            }
            if (input == SsiTimeDefinition.eFuture)
            {
                return long.MaxValue;
            }
            return input;
        }
        private long g(long input)
        {
            if (input == long.MaxValue)
            {
                return SsiTimeDefinition.eFuture;
            }
            return input;
        }
        /// <summary>
        /// Returns a debug string of the time range.
        /// </summary>
        public string DebugString()
        {
            return "From: " + SiguardTimeConverter.DebugStringUtc(this.Left) + " To: " + SiguardTimeConverter.DebugStringUtc(this.Right);
        }

	}
}
