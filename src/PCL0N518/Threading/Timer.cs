/*
 * Runs a callback loop on its own thread. After an optional start delay it raises Tick repeatedly,
 * waiting Interval milliseconds between ticks, until Stop is called or Count ticks have fired.
 * Started, Tick and Finished are raised on that worker thread, not the caller's. The Stoped and
 * Paused flags are the only link between the caller and the loop, which polls them about every
 * millisecond.
 */
using System;

namespace PCL0N518.Threading
{
    class Timer
    {
        public System.Threading.Thread Thread { get; set; }
        public event EventHandler Started;
        public event EventHandler<TimerEventArgs> Tick;
        public event EventHandler Finished;
        private long Count { get; set; }
        private int Interval { get; set; }
        private int Delay { get; set; }
        private Boolean Paused { get; set; }
        private Boolean Stoped { get; set; }
        public Timer(int Interval)
        {
            this.Interval = Interval;
            this.Delay = 0;
            this.Count = 0;
            this.Stoped = true;
        }
        public Timer(int Delay, int Interval)
        {
            this.Delay = Delay;
            this.Interval = Interval;
            this.Count = 0;
            this.Stoped = true;
        }
        /// <summary>
        /// A call with two int arguments binds to the (Delay, Interval) constructor, so this Count
        /// overload needs a long second argument such as 5L.
        /// </summary>
        public Timer(int Interval, long Count)
        {
            this.Delay = 0;
            this.Interval = Interval;
            this.Count = Count;
            this.Stoped = true;
        }
        public Timer(int Delay, int Interval, long Count)
        {
            this.Delay = Delay;
            this.Interval = Interval;
            this.Count = Count;
            this.Stoped = true;
        }
        ~Timer()
        {
            if (!this.Stoped) this.Stop();
        }
        /// <summary>
        /// Creates the worker thread only when none exists; otherwise it just clears Paused. If
        /// Stop was called but the thread has not yet ended, Start does not revive it.
        /// </summary>
        public void Start()
        {
            if (this.Thread == null)
            {
                this.Thread = new System.Threading.Thread(this.Run);
                this.Stoped = false;
                this.Paused = false;
                this.Thread.Start();
            }
            else this.Paused = false;
        }
        /// <summary>
        /// Only sets a flag; the loop ends once the current Tick handler returns, or within about a
        /// millisecond during a wait.
        /// </summary>
        public void Stop()
        {
            this.Stoped = true;
        }
        /// <summary>
        /// Takes effect after the current interval wait; while paused, no ticks fire and Step does
        /// not advance.
        /// </summary>
        public void Pause()
        {
            this.Paused = true;
        }
        private void Run()
        {
            if (this.Started != null) this.Started(this, new EventArgs());
            var Stopwatch = new System.Diagnostics.Stopwatch();
            Stopwatch.Start();
            while (this.Delay > 0 && !this.Stoped && Stopwatch.Elapsed.TotalMilliseconds < this.Delay) System.Threading.Thread.Sleep(1);
            Stopwatch.Stop();
            long Step = 1;
            while (!this.Stoped)
            {
                if (this.Paused) System.Threading.Thread.Sleep(1);
                else
                {
                    // Tick is raised before the interval wait, so the first tick fires right after
                    // the delay.
                    if (this.Tick != null) this.Tick(this, new TimerEventArgs(Step));
                    Stopwatch.Reset();
                    Stopwatch.Start();
                    while (this.Interval > 0 && !this.Stoped && Stopwatch.Elapsed.TotalMilliseconds < this.Interval) System.Threading.Thread.Sleep(1);
                    Stopwatch.Stop();
                    Step++;
                    // Count 0 or less means unlimited; Count 3 raises Tick with Step 1, 2 and 3
                    // and then leaves the loop.
                    if (this.Count > 0 && Step > this.Count) break;
                }
            }
            // Resetting Thread to null lets a later Start create a new thread, with Step counting
            // from 1 again.
            this.Stoped = true;
            this.Paused = true;
            this.Thread = null;
            if (this.Finished != null) this.Finished(this, new EventArgs());
        }
    }
    class TimerEventArgs : EventArgs
    {
        public long Step { get; set; }
        public TimerEventArgs(long Step)
        {
            this.Step = Step;
        }
    }
}
