/*
 * Drives replay time from a Windows Forms timer. Start resets the current time and starts the
 * timer, and OnTimer advances that time and raises the globally published Tick event on each timer
 * tick, on the UI thread. Resolution sets both the timer interval and the step size.
 */
using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    /// <summary>
    /// Replay clock of the PSS view: after Start it publishes "Tick" every Resolution milliseconds with a
    /// time (UTC ticks) that begins at StartTime and moves Resolution milliseconds on at each tick, up to EndTime.
    /// </summary>
    public class TimeService : ITimeService
    {
        private readonly Timer _timer = new Timer();
        private long _resolution = 1000;
        private long _startTime;
        private long _endTime;
        private long _currentTime;

        [EventPublication("Tick", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<long>> Tick;

        public TimeService()
        {
            _timer.Tick += new EventHandler(OnTimer);
        }

        public void Start()
        {
            // The first published time is StartTime plus one step, because OnTimer advances the
            // time before it publishes.
            _currentTime = _startTime;
            // Any Resolution of zero or less runs at 1 ms. The interval is fixed here, so a
            // Resolution changed while running changes the step but not the rate until the next
            // Start.
            _timer.Interval = (int)Math.Max(1, _resolution);
            _timer.Start();
        }

        public void Stop()
        {
            _timer.Stop();
        }

        private void OnTimer(object sender, EventArgs e)
        {
            // Resolution is in milliseconds and times are in 100 ns ticks, so Resolution 1000 adds
            // 10,000,000 ticks (one second). Min caps the time at EndTime, so an EndTime at or
            // before the current time is published on the very next tick.
            _currentTime = Math.Min(_currentTime + _resolution * TimeSpan.TicksPerMillisecond, _endTime);
            // The timer stops before publishing, so EndTime is still sent once, as the last Tick.
            if (_currentTime >= _endTime)
            {
                _timer.Stop();
            }
            if (Tick != null)
            {
                Tick(this, new DataEventArgs<long>(_currentTime));
            }
        }

        public long Resolution
        {
            get { return _resolution; }
            set { _resolution = value; }
        }

        public long StartTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }

        public long EndTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }
    }
}
