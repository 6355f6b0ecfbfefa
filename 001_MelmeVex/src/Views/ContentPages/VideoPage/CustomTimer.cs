using System;
using Xamarin.Forms;

namespace MelmeVex.Views.ContentPages.VideoPage
{
    /// <summary>
    /// One-shot timer for the player controls: after Start the callback runs once on the UI
    /// thread when the interval has passed, unless Stop came first. Start again begins a new
    /// interval.
    /// </summary>
    public class CustomTimer
    {
        private readonly TimeSpan interval;
        private readonly Action callback;
        private int run;

        public CustomTimer(TimeSpan interval, Action callback)
        {
            this.interval = interval;
            this.callback = callback;
        }

        public void Start()
        {
            int started = ++run;
            Device.StartTimer(interval, () =>
            {
                // A Stop or a later Start since this one makes this run stale.
                if (started == run)
                {
                    callback();
                }
                return false;
            });
        }

        public void Stop()
        {
            run++;
        }
    }
}
