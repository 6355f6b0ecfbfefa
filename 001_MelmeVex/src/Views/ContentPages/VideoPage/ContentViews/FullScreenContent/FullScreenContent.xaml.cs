/*
 * Shows a bound video full screen and drives the shared CrossMediaManager player from its
 * VideoPageViewModel. Construction keeps the screen on, turns off media notifications and sizes
 * the video area. Sizing also shows the controls and starts a five-second hide timer. When the
 * view model raises VideoItem, playback starts only if the player queue is empty. The play, pause,
 * back and forward buttons restart the hide timer, and StopVideoPlayer clears the queue so that a
 * later VideoItem change can start playback again.
 */
using System;
using System.ComponentModel;
using MediaManager;
using MelmeVex.Interfaces;
using MelmeVex.ViewModels;
using MelmeVex.Views.BaseContent;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Microsoft.AppCenter.Crashes;
using MediaManager.Library;
using SymeNix.AppServices.Models;

namespace MelmeVex.Views.ContentPages.VideoPage.ContentViews.FullScreenContent
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FullScreenContent : ContentView
    {
        /// <summary>
        /// The cast gives null when the binding context is not a VideoPageViewModel, so every read
        /// can return a different instance or null.
        /// </summary>
        VideoPageViewModel ViewModel => BindingContext as VideoPageViewModel;
        /// <summary>
        /// Holds the instance the handler is attached to, because ViewModel already points at the
        /// new context when the old one must be detached.
        /// </summary>
        VideoPageViewModel subscribedViewModel;
        /// <summary>
        /// Created on the first SetPlayerControlsTimer call and reused after that.
        /// </summary>
        public CustomTimer PlayerControlTimer { get; private set; }

        public FullScreenContent()
        {
            InitializeComponent();

            DependencyService.Get<IScreenManager>().KeepScreenOn(true);
            CrossMediaManager.Current.KeepScreenOn = true;
            CrossMediaManager.Current.Notification.Enabled = false;
            CrossMediaManager.Current.Notification.ShowPlayPauseControls = false;
            CrossMediaManager.Current.Notification.ShowNavigationControls = false;

            // ResizeVideoView calls PrepareContent, so the controls are shown and the hide timer
            // runs before any view model is bound.
            ResizeVideoView();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The handler leaves the view model bound before, so it is attached once, and only to
            // the current one.
            if (subscribedViewModel != null)
            {
                subscribedViewModel.PropertyChanged -= OnViewModelPropertyChanged;
            }
            subscribedViewModel = ViewModel;
            if (ViewModel != null)
            {
                ViewModel.PropertyChanged += OnViewModelPropertyChanged;
            }
        }

        /// <summary>
        /// Property names are compared as plain strings and must match the view model's names
        /// exactly.
        /// </summary>
        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //Play Video in FullScreen
            if (e.PropertyName == "VideoItem")
            {
                PrepareVideoPlayer();
            }

            //Enable Play Controls
            if (e.PropertyName == "ShowPlayControl")
            {
                // Only shows the controls without restarting the hide timer, so a countdown
                // already running can still hide them.
                PlayerButtons.IsVisible = true;
                PlayerProgress.IsVisible = true;
            }

            if (e.PropertyName == "IsPlaying")
            {
                if (ViewModel != null && ViewModel.IsPlaying)
                {
                    PlayVideoButton.IsVisible = false;
                    PauseVideoButton.IsVisible = true;
                }
                else
                {
                    PlayVideoButton.IsVisible = true;
                    PauseVideoButton.IsVisible = false;
                }
            }
        }

        public void PrepareContent()
        {
            // Reads the state from the player rather than the view model because this runs from
            // the constructor, before any binding context is set.
            if (CrossMediaManager.Current.IsPlaying())
            {
                PlayVideoButton.IsVisible = false;
                PauseVideoButton.IsVisible = true;
            }
            else
            {
                PlayVideoButton.IsVisible = true;
                PauseVideoButton.IsVisible = false;
            }

            SetPlayerControlsTimer();
        }

        public void ResizeVideoView()
        {
            // Width in device-independent units times 9/16 gives a 16:9 height, for example 1080
            // px at density 2.625 gives 411.4 units and a height of 231.4.
            double videoHeight = DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density * 9 / 16;
            videoView.HeightRequest = videoHeight;
            PlayerButtons.HeightRequest = videoHeight;
            PrepareContent();
        }

        public void CloseVideoView()
        {
        }

        private async void PrepareVideoPlayer()
        {
            try
            {
                var video = ViewModel.VideoItem;

                // Playback starts only when nothing is queued and the URL is non-empty, otherwise
                // the handler just restarts the hide timer.
                if (CrossMediaManager.Current.Queue.Count == 0 && video != null && video.MediaUrl != null && video.MediaUrl.Length > 0)
                {
                    CrossMediaManager.Current.Init();
                    var item = await CrossMediaManager.Current.Play(video.MediaUrl);
                    // Total duration comes from the item's own Duration, not from the player.
                    ViewModel.TotalDuration = ViewModel.VideoItem.Duration;

                    item.Title = video.Title;
                    item.Artist = video.Subtitle;

                    ViewModel.StartVideoAnalytics();
                }

                // Runs whether or not playback was started, so the controls reappear on every
                // VideoItem change.
                SetPlayerControlsTimer();
            }
            catch (System.Exception ex)
            {
                // The method is async void, so an exception not caught here would not reach any
                // caller.
                Crashes.TrackError(ex);
            }
        }

        public void StopVideoPlayer()
        {
            try
            {
                // Analytics end after the stop, and the queue is cleared so the empty-queue check
                // in PrepareVideoPlayer passes next time.
                CrossMediaManager.Current.Stop();

                if (ViewModel != null)
                {
                    ViewModel.EndVideoAnalytics();
                }

                CrossMediaManager.Current.Queue.Clear();
                CrossMediaManager.Current.Dispose();
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Both branches show the controls, and an existing timer gets Stop then Start instead of
        /// being replaced.
        /// </summary>
        private void SetPlayerControlsTimer()
        {
            if (PlayerControlTimer == null)
            {
                // Five seconds, after which PlayerControlsTimerFinished hides the buttons and
                // progress bar.
                PlayerControlTimer = new CustomTimer(new TimeSpan(0, 0, 5), PlayerControlsTimerFinished);
                PlayerControlTimer.Start();
                PlayerControlsTimerStarted();
            }
            else
            {
                PlayerControlTimer.Stop();
                PlayerControlTimer.Start();
                PlayerControlsTimerStarted();
            }
        }

        private void PlayerControlsTimerStarted()
        {
            PlayerButtons.IsVisible = true;
            PlayerProgress.IsVisible = true;
        }

        public void OnSleep()
        {
            // Pausing on sleep also shows the controls so that the play button is there on return.
            CrossMediaManager.Current.Pause();
            SetPlayerControlsTimer();
        }

        public void OnResume()
        {
            SetPlayerControlsTimer();
        }

        private void PlayerControlsTimerFinished()
        {
            PlayerButtons.IsVisible = false;
            PlayerProgress.IsVisible = false;
        }

        private void AddToFavorites(object sender, EventArgs e)
        {
            var cell = (CustomVideoContentItem)((ImageButton)sender).CommandParameter;
            ViewModel.AddToFavorites(cell);
        }

        private void RemoveFromFavorites(object sender, EventArgs e)
        {
            var cell = (CustomVideoContentItem)((ImageButton)sender).CommandParameter;
            ViewModel.RemoveFromFavorites(cell);
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // A tap toggles the controls: hidden controls are shown with a fresh countdown, while
            // visible ones are hidden at once without stopping the timer.
            if (!PlayerButtons.IsVisible)
            {
                PlayerControlsTimerStarted();
                SetPlayerControlsTimer();
            }
            else
            {
                PlayerControlsTimerFinished();
            }
        }

        private void BackVideo_Event(object sender, EventArgs e)
        {
            CrossMediaManager.Current.StepBackward();
            SetPlayerControlsTimer();
        }

        private void PauseVideo_Event(object sender, EventArgs e)
        {
            CrossMediaManager.Current.Pause();
            SetPlayerControlsTimer();
        }

        private async void PlayVideo_Event(object sender, EventArgs e)
        {
            // Analytics start before PlayPause on every press of the play button.
            ViewModel.StartVideoAnalytics();

            // PlayPause toggles, so it starts playback because this button is shown only while not
            // playing.
            await CrossMediaManager.Current.PlayPause();
            SetPlayerControlsTimer();
        }

        private void ForwardVideo_Event(object sender, EventArgs e)
        {
            CrossMediaManager.Current.StepForward();
            SetPlayerControlsTimer();
        }

        private void CloseFullScreen_Event(object sender, EventArgs e)
        {
            if (PlayerControlTimer != null)
            {
                // Stopped so that it cannot change control visibility after the view closes.
                PlayerControlTimer.Stop();
            }

            (Parent as VideoPage).UpdateStatusBarVisibility(true);
            (Parent as VideoPage).SetOrientationManually(OrientationValue.Portrait, false);
        }

        private void SliderSeek_Event(object sender, EventArgs e)
        {
            // The slider value is taken as a fraction of the duration: 0.25 of 240 seconds gives
            // 60, and the int cast drops any part of a second.
            var newPosition = (int)((sender as Slider).Value * ViewModel.VideoItem.DurationInSeconds);
            CrossMediaManager.Current.SeekTo(new TimeSpan(0, 0, newPosition));
        }
    }
}
