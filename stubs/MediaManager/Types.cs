// Stand-in for Plugin.MediaManager: the item, queue, notification settings, player state, event
// arguments and video aspect the stand-in player (CrossMediaManager.Current) uses.
using System;
using System.Collections.Generic;
using MediaManager.Library;

namespace MediaManager.Library
{
    public interface IMediaItem
    {
        string MediaUri { get; }

        TimeSpan Duration { get; }

        string Title { get; set; }

        string Artist { get; set; }
    }

    public class MediaItem : IMediaItem
    {
        public MediaItem(string mediaUri, TimeSpan duration)
        {
            MediaUri = mediaUri;
            Duration = duration;
        }

        public string MediaUri { get; }

        public TimeSpan Duration { get; }

        public string Title { get; set; }

        public string Artist { get; set; }
    }
}

namespace MediaManager.Queue
{
    /// <summary>The player's queue; the stand-in plays one item, the last one passed to Play(url).</summary>
    public class MediaQueue
    {
        private readonly MediaManagerImplementation player;
        private readonly List<IMediaItem> items = new List<IMediaItem>();

        internal MediaQueue(MediaManagerImplementation player)
        {
            this.player = player;
        }

        public int Count => items.Count;

        public IMediaItem Current => items.Count > 0 ? items[0] : null;

        /// <summary>Empties the queue; the player stops, having nothing to play.</summary>
        public void Clear()
        {
            items.Clear();
            player.OnQueueCleared();
        }

        internal void Replace(IMediaItem item)
        {
            items.Clear();
            items.Add(item);
        }
    }
}

namespace MediaManager.Notifications
{
    /// <summary>The system media notification's settings; a headless device shows no notification.</summary>
    public class NotificationManager
    {
        public bool Enabled { get; set; } = true;

        public bool ShowPlayPauseControls { get; set; } = true;

        public bool ShowNavigationControls { get; set; } = true;
    }
}

namespace MediaManager.Player
{
    /// <summary>
    /// This stub has no Buffering or Failed state, which Plugin.MediaManager's MediaPlayerState
    /// also has.
    /// </summary>
    public enum MediaPlayerState
    {
        Stopped,
        Loading,
        Playing,
        Paused
    }
}

namespace MediaManager.Playback
{
    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(Player.MediaPlayerState state)
        {
            State = state;
        }

        public Player.MediaPlayerState State { get; }
    }

    public class PositionChangedEventArgs : EventArgs
    {
        public PositionChangedEventArgs(TimeSpan position)
        {
            Position = position;
        }

        public TimeSpan Position { get; }
    }
}

namespace MediaManager.Media
{
    public class MediaItemEventArgs : EventArgs
    {
        public MediaItemEventArgs(IMediaItem mediaItem)
        {
            MediaItem = mediaItem;
        }

        public IMediaItem MediaItem { get; }
    }
}

namespace MediaManager.Video
{
    /// <summary>
    /// Only AspectFit is defined in this stub; Plugin.MediaManager's VideoAspectMode also offers
    /// AspectFill and Fill.
    /// </summary>
    public enum VideoAspectMode
    {
        AspectFit
    }
}
