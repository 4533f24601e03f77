using System.Diagnostics;

namespace OMMath
{
    /// <summary>
    /// Real-time countdown that is polled: Stoped turns true once the seconds given to initTimer
    /// have passed. It needs no frame updates, so it also works in a busy-wait on the calling
    /// thread (DataService.CopyDatabaseFromBundle).
    /// </summary>
    public class Timer
    {
        private readonly Stopwatch _stopwatch = new Stopwatch();
        private double _seconds;

        /// <summary>
        /// Starts (or restarts) the countdown.
        /// </summary>
        /// <param name="seconds">Time until Stoped turns true.</param>
        /// <param name="id">Caller's label for the timer; it does not change the timing.</param>
        public void initTimer(float seconds, int id)
        {
            _seconds = seconds;
            _stopwatch.Reset();
            _stopwatch.Start();
        }

        /// <summary>
        /// True once the countdown has run out, and also for a timer that was never started, so a
        /// loop waiting on it cannot hang.
        /// </summary>
        public bool Stoped
        {
            get
            {
                return !_stopwatch.IsRunning || _stopwatch.Elapsed.TotalSeconds >= _seconds;
            }
        }
    }
}
