// Stand-in for Plugin.MediaManager.Forms (VideoView): a ContentView holding a Label that shows the
// stand-in player's state as text, e.g. "[video Playing 00:12/10:00 http://host/clip.mp4]", updated
// on the player's StateChanged and PositionChanged while the view is in a tree.
using System;
using MediaManager.Playback;
using MediaManager.Video;
using Xamarin.Forms;

namespace MediaManager.Forms
{
    public class VideoView : ContentView
    {
        /// <summary>
        /// These four properties are only stored. Nothing in this stub reads them, so they change
        /// neither playback nor the text shown, while the library's view applies them to the native
        /// player and its controls.
        /// </summary>
        public static readonly BindableProperty VideoAspectProperty =
            BindableProperty.Create(nameof(VideoAspect), typeof(VideoAspectMode), typeof(VideoView), VideoAspectMode.AspectFit);

        public static readonly BindableProperty AutoPlayProperty =
            BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(VideoView), true);

        public static readonly BindableProperty ShowControlsProperty =
            BindableProperty.Create(nameof(ShowControls), typeof(bool), typeof(VideoView), true);

        public static readonly BindableProperty VideoPlaceholderProperty =
            BindableProperty.Create(nameof(VideoPlaceholder), typeof(ImageSource), typeof(VideoView), null);

        private readonly Label status = new Label();
        private bool listening;

        public VideoView()
        {
            Content = status;
            ShowStatus();
        }

        public VideoAspectMode VideoAspect
        {
            get => (VideoAspectMode)GetValue(VideoAspectProperty);
            set => SetValue(VideoAspectProperty, value);
        }

        public bool AutoPlay
        {
            get => (bool)GetValue(AutoPlayProperty);
            set => SetValue(AutoPlayProperty, value);
        }

        public bool ShowControls
        {
            get => (bool)GetValue(ShowControlsProperty);
            set => SetValue(ShowControlsProperty, value);
        }

        public ImageSource VideoPlaceholder
        {
            get => (ImageSource)GetValue(VideoPlaceholderProperty);
            set => SetValue(VideoPlaceholderProperty, value);
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            var player = CrossMediaManager.Current;
            if (Parent != null && !listening)
            {
                player.StateChanged += OnStateChanged;
                player.PositionChanged += OnPositionChanged;
                listening = true;
            }
            else if (Parent == null && listening)
            {
                player.StateChanged -= OnStateChanged;
                player.PositionChanged -= OnPositionChanged;
                listening = false;
            }

            ShowStatus();
        }

        private void OnStateChanged(object sender, StateChangedEventArgs e) => ShowStatus();

        private void OnPositionChanged(object sender, Playback.PositionChangedEventArgs e) => ShowStatus();

        private void ShowStatus()
        {
            var player = CrossMediaManager.Current;
            var item = player.Queue.Current;
            status.Text = item == null
                ? "[video " + player.State + "]"
                : "[video " + player.State + " " + Format(player.Position) + "/" + Format(player.Duration) + " " + item.MediaUri + "]";
        }

        private static string Format(TimeSpan time) =>
            time.TotalHours >= 1 ? time.ToString(@"h\:mm\:ss") : time.ToString(@"mm\:ss");
    }
}
