// Stand-in for Plugin.MediaManager (CrossMediaManager.Current): a device player with no real media.
// Play(url) queues one item and plays it; the position runs on a clock while Playing and stops at
// StandInDuration (10 minutes; the stand-in cannot read a media length), where the item finishes.
// State changes raise StateChanged at once; while playing, a one-second timer raises PositionChanged
// (and MediaItemFinished at the end) on the SynchronizationContext that called Play (the UI loop).
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using MediaManager.Library;
using MediaManager.Media;
using MediaManager.Notifications;
using MediaManager.Playback;
using MediaManager.Player;
using MediaManager.Queue;

namespace MediaManager
{
    public static class CrossMediaManager
    {
        private static readonly Lazy<MediaManagerImplementation> current =
            new Lazy<MediaManagerImplementation>(() => new MediaManagerImplementation());

        public static MediaManagerImplementation Current => current.Value;
    }

    public sealed class MediaManagerImplementation : IDisposable
    {
        /// <summary>Length of every stand-in media item.</summary>
        public static readonly TimeSpan StandInDuration = TimeSpan.FromMinutes(10);

        /// <summary>
        /// This step is fixed at ten seconds here, while the library lets the forward and backward
        /// step sizes be set.
        /// </summary>
        private static readonly TimeSpan StepSize = TimeSpan.FromSeconds(10);

        private readonly object gate = new object();
        private readonly Stopwatch clock = new Stopwatch();
        private TimeSpan startPosition;
        private Timer timer;
        private SynchronizationContext context;

        internal MediaManagerImplementation()
        {
            Queue = new MediaQueue(this);
        }

        public event EventHandler<StateChangedEventArgs> StateChanged;

        public event EventHandler<PositionChangedEventArgs> PositionChanged;

        public event EventHandler<MediaItemEventArgs> MediaItemFinished;

        public NotificationManager Notification { get; } = new NotificationManager();

        /// <summary>
        /// This is only stored in this stub; in the library, true keeps the device screen on during
        /// playback.
        /// </summary>
        public bool KeepScreenOn { get; set; }

        public MediaQueue Queue { get; }

        public MediaPlayerState State { get; private set; } = MediaPlayerState.Stopped;

        public TimeSpan Duration => Queue.Current?.Duration ?? TimeSpan.Zero;

        public TimeSpan Position
        {
            get
            {
                lock (gate)
                {
                    var position = startPosition + clock.Elapsed;
                    return position < Duration ? position : Duration;
                }
            }
        }

        /// <summary>Nothing to set up for the stand-in; a device player readies its native player here.</summary>
        public void Init()
        {
        }

        public Task<IMediaItem> Play(string uri)
        {
            context = SynchronizationContext.Current;
            var item = new MediaItem(uri, StandInDuration);
            Queue.Replace(item);
            MoveTo(TimeSpan.Zero);
            SetState(MediaPlayerState.Loading);
            Run();
            // The task completes at once and the state goes from Loading straight to Playing.
            // Nothing is fetched, so even an address that cannot be reached plays, whereas a
            // device player reports a failure.
            return Task.FromResult<IMediaItem>(item);
        }

        /// <summary>Resumes the current item; a finished or stopped item starts again from the beginning.</summary>
        public Task Play()
        {
            if (Queue.Current != null && State != MediaPlayerState.Playing)
            {
                context = SynchronizationContext.Current;
                if (Position >= Duration)
                {
                    MoveTo(TimeSpan.Zero);
                }

                Run();
            }

            return Task.CompletedTask;
        }

        public Task Pause()
        {
            if (State == MediaPlayerState.Playing)
            {
                Halt();
                SetState(MediaPlayerState.Paused);
            }

            return Task.CompletedTask;
        }

        public Task Stop()
        {
            Halt();
            MoveTo(TimeSpan.Zero);
            SetState(MediaPlayerState.Stopped);
            return Task.CompletedTask;
        }

        public Task StepForward() => SeekTo(Position + StepSize);

        public Task StepBackward() => SeekTo(Position - StepSize);

        public Task SeekTo(TimeSpan position)
        {
            if (Queue.Current != null)
            {
                MoveTo(position < TimeSpan.Zero ? TimeSpan.Zero : position > Duration ? Duration : position);
                PositionChanged?.Invoke(this, new PositionChangedEventArgs(Position));
            }

            return Task.CompletedTask;
        }

        /// <summary>Releases the player: the clock and timer stop and the state is Stopped.</summary>
        public void Dispose()
        {
            Halt();
            MoveTo(TimeSpan.Zero);
            SetState(MediaPlayerState.Stopped);
        }

        internal void OnQueueCleared()
        {
            Halt();
            MoveTo(TimeSpan.Zero);
            SetState(MediaPlayerState.Stopped);
            PositionChanged?.Invoke(this, new PositionChangedEventArgs(TimeSpan.Zero));
        }

        private void Run()
        {
            lock (gate)
            {
                clock.Start();
                timer?.Dispose();
                timer = new Timer(_ => Post(Tick), null, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
            }

            SetState(MediaPlayerState.Playing);
        }

        private void Halt()
        {
            lock (gate)
            {
                startPosition += clock.Elapsed;
                clock.Reset();
                timer?.Dispose();
                timer = null;
            }
        }

        private void MoveTo(TimeSpan position)
        {
            lock (gate)
            {
                startPosition = position - clock.Elapsed;
            }
        }

        private void Post(Action action)
        {
            var target = context;
            if (target != null)
            {
                target.Post(_ => action(), null);
            }
            else
            {
                action();
            }
        }

        private void Tick()
        {
            if (State != MediaPlayerState.Playing)
            {
                return;
            }

            var position = Position;
            PositionChanged?.Invoke(this, new PositionChangedEventArgs(position));
            if (position >= Duration)
            {
                Halt();
                MoveTo(Duration);
                SetState(MediaPlayerState.Stopped);
                MediaItemFinished?.Invoke(this, new MediaItemEventArgs(Queue.Current));
            }
        }

        private void SetState(MediaPlayerState state)
        {
            if (State != state)
            {
                State = state;
                StateChanged?.Invoke(this, new StateChangedEventArgs(state));
            }
        }
    }

    public static class MediaManagerExtensions
    {
        public static bool IsPlaying(this MediaManagerImplementation mediaManager) => mediaManager.State == MediaPlayerState.Playing;

        public static Task PlayPause(this MediaManagerImplementation mediaManager) =>
            mediaManager.IsPlaying() ? mediaManager.Pause() : mediaManager.Play();
    }
}
