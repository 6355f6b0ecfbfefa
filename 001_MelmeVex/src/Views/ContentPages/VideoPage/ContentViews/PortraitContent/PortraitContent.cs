/*
 * Shows the portrait layout of a video page. It sizes a 16:9 player to the screen width, drives
 * playback through the shared CrossMediaManager instance, and mirrors view model state into the
 * visibility of the buttons and progress bars. It listens to PropertyChanged on the bound view
 * model: a new VideoItem loads the player, while IsPlaying, VideoFinished and Recommendations
 * switch controls or fill the iOS recommendations list. A CustomTimer hides the player controls
 * five seconds after they are shown, and most player actions restart it. When a collection reports
 * new items, OpenVideoItem stops and disposes the player, then sets the new item 300 ms later so
 * that the property change loads it into an empty queue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Collections.Specialized;

using Xamarin.Forms;
using VelbeNo.Client.Models;
using VelbeNo.Client.ViewModels;
using SymeNix.AppServices.Models;
using MediaManager;
using MelmeVex.Interfaces;
using MelmeVex.ViewModels;
using MelmeVex.Views.ContentPages.Menu;
using MelmeVex.Views.BaseContent;
using Xamarin.Essentials;
using Microsoft.AppCenter.Crashes;
using DeviceInfo = MelmeVex.Views.BaseContent.DeviceInfo;

namespace MelmeVex.Views.ContentPages.VideoPage.ContentViews.PortraitContent
{
    public partial class PortraitContent : ContentView
    {
        /// <summary>
        /// Set by OpenFullScreen_Event and handed to the parent page to choose the full screen
        /// orientation.
        /// </summary>
        private OrientationValue orientation;
        VideoPageViewModel ViewModel => BindingContext as VideoPageViewModel;
        /// <summary>
        /// Kept apart from ViewModel because BindingContext has already changed when
        /// OnBindingContextChanged runs, so this is the only way back to the old view model.
        /// </summary>
        VideoPageViewModel subscribedViewModel;

        /// <summary>
        /// Created on the first call to SetPlayerControlsTimer; its callback hides the controls
        /// when it fires.
        /// </summary>
        public CustomTimer PlayerControlTimer { get; private set; }

        /// <summary>
        /// Source of the iOS recommendations list; it is replaced by the view model's own
        /// collection instance when Recommendations changes.
        /// </summary>
        private ObservableCollection<CustomVideoContentItem> listItems = new ObservableCollection<CustomVideoContentItem>();
        /// <summary>
        /// Cleared by CloseVideoView; recommendationsIOS_BindingContextChanged empties the list
        /// only while this is false.
        /// </summary>
        private bool isInPortrait = true;

        public PortraitContent()
        {
            InitializeComponent();

            // The screen is kept on both through the platform service and through the media
            // manager, and the system notification is turned off so that no playback controls
            // appear outside the app.
            DependencyService.Get<IScreenManager>().KeepScreenOn(true);
            CrossMediaManager.Current.KeepScreenOn = true;
            CrossMediaManager.Current.Notification.Enabled = false;
            CrossMediaManager.Current.Notification.ShowPlayPauseControls = false;
            CrossMediaManager.Current.Notification.ShowNavigationControls = false;

            // This also runs PrepareContent, which starts the controls timer, so the controls are
            // visible when the view first appears.
            ResizeVideoView();

            menu.SetReturnBtn();
            menu.SetTopMenuColor(new Color(0, 0, 0, 0.6));

            if(Device.RuntimePlatform == "Android")
            {
                // Headless layouts on Android drop the native renderers for these two containers.
                CompressedLayout.SetIsHeadless(parentContainer, true);
                CompressedLayout.SetIsHeadless(contentContainer, true);
            }
            
            if(Device.RuntimePlatform == "Android")
            {
                // Line heights are set only on Android, per idiom; other platforms keep the XAML
                // values.
                if (Device.Idiom == TargetIdiom.Phone) {
                    subtitle.LineHeight = 1.326; 
                    title.LineHeight = 1.286; 
                }

                if (Device.Idiom == TargetIdiom.Tablet) {
                    subtitle.LineHeight = 1.105; 
                    title.LineHeight = 1.265; 
                }

                videoDescription.LineHeight = 1.375; 
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The handler follows the bound view model: it leaves the one bound before, so it is
            // attached once, and only to the current one.
            if (subscribedViewModel != null)
            {
                subscribedViewModel.PropertyChanged -= OnViewModelPropertyChanged;
            }
            subscribedViewModel = ViewModel;
            if (ViewModel != null)
            {
                ViewModel.PropertyChanged += new PropertyChangedEventHandler(OnViewModelPropertyChanged);
            }
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {   
            // PrepareVideoPlayer does nothing while the queue holds an item, so a new item only
            // plays after StopVideoPlayer has cleared the queue.
            if(e.PropertyName == nameof(ViewModel.VideoItem))
            {
                details.IsVisible = true;
                PrepareVideoPlayer();
            }

            if(e.PropertyName == nameof(ViewModel.ShowPlayControl))
            {
                PlayerButtons.IsVisible = true;

                if (DeviceInfo.Instance.IsTablet())
                {
                    PlayerProgressTablet.IsVisible = true;
                }
                else
                {
                    PlayerProgressPhone.IsVisible = true;
                }
            }
            if(e.PropertyName == nameof(ViewModel.IsPlaying))
            {
                // With no view model the play button is shown.
                if (ViewModel != null && ViewModel.IsPlaying) {
                    PlayVideoButton.IsVisible = false; 
                    PauseVideoButton.IsVisible = true; 
                } else {
                    PlayVideoButton.IsVisible = true; 
                    PauseVideoButton.IsVisible = false; 
                }
            }
            if(e.PropertyName == nameof(ViewModel.VideoFinished))
            {   
                if(ViewModel != null && ViewModel.VideoFinished)
                {   
                    // Stopping on iOS also clears and disposes the queue.
                    if (Device.RuntimePlatform == "iOS") {
                        StopVideoPlayer(); 
                    } 
                }
            }
            if(e.PropertyName == nameof(ViewModel.MenuItem)) 
            { 
                // The FromDeeplink flag is only set here, never cleared.
                if (ViewModel.MenuItem?.Code == "Deeplink") {
                    ViewModel.FromDeeplink = true;
                }
            }
            if(e.PropertyName == nameof(ViewModel.Recommendations))
            {
                if (Device.RuntimePlatform == "iOS" && ViewModel != null) {
                    // The view model's collection is used as it is, so later changes to it show in
                    // the list; ItemsSource is reassigned only when the instance differs.
                    listItems = ViewModel.Recommendations;
                    if (recommendationsIOS.ItemsSource != listItems) {
                        recommendationsIOS.ItemsSource = listItems;
                    }
                }
            }
        }

        public void CloseVideoView() 
        {
            isInPortrait = false;
        }

        public void ResizeVideoView()
        {
            isInPortrait = true;

            // Example: a 1080 px wide screen at density 2.625 is 411.43 units wide, so the player
            // is 411.43 × 9 / 16 ≈ 231.4 units high.
            double height = (DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density) * 9 / 16;
            videoView.HeightRequest = height;
            PlayerButtons.HeightRequest = height;
            PrepareContent();
        }

        private void PrepareContent()
        {
            // The buttons follow the actual player state, because the view can be resized while a
            // video is already playing.
            if (CrossMediaManager.Current.IsPlaying()) {
                PlayVideoButton.IsVisible = false;
                PauseVideoButton.IsVisible = true;
            } else {
                PlayVideoButton.IsVisible = true;
                PauseVideoButton.IsVisible = false;
            }

            if (Device.RuntimePlatform == "iOS")
            {
                // The list is set on the main thread. The task is not awaited, so the trailing 300
                // ms delay holds back nothing outside it.
                Task.Run(async () =>
                {
                    MainThread.BeginInvokeOnMainThread(() => {
                        recommendationsIOS.IsVisible = true;
                        recommendationsIOS.ItemsSource = listItems;
                    });

                    await Task.Delay(300);
                });
            }

            SetPlayerControlsTimer();
        }

        private async void PrepareVideoPlayer()
        {
            try
            {
                // Init runs before each load. Title, duration and analytics are set only when Play
                // returns an item.
                if(CrossMediaManager.Current.Queue.Count == 0 && ViewModel != null && ViewModel.VideoItem != null)
                {
                    CrossMediaManager.Current.Init();

                    var mediaItem = await CrossMediaManager.Current.Play(ViewModel.VideoItem.MediaUrl);
                    if (mediaItem != null)
                    {
                        mediaItem.Title = ViewModel.VideoItem.Title;
                        mediaItem.Artist = ViewModel.VideoItem.Subtitle;

                        ViewModel.TotalDuration = ViewModel.VideoItem.Duration;
                        ViewModel.StartVideoAnalytics();
                    }

                    SetPlayerControlsTimer();
                }
            } 
            catch(System.Exception e)
            {
                // This is an async void method, so errors would not reach any caller; they are
                // reported to App Center and dropped.
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
            }
        }

        public void StopVideoPlayer()
        {
            try
            {   
                // The order matters: stop, end analytics, then clear and dispose the queue so the
                // next PrepareVideoPlayer sees it empty. If any step throws, the steps after it
                // are skipped and the error is tracked.
                CrossMediaManager.Current.Stop();
                ViewModel.EndVideoAnalytics();

                CrossMediaManager.Current.Queue.Clear();
                CrossMediaManager.Current.Dispose();           
            }
            catch(System.Exception e)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
            }
            
        }

        public void OnSleep()
        {
            // The controls are kept visible after pausing so the user can resume.
            CrossMediaManager.Current.Pause();
            SetPlayerControlsTimer();
        }

        public void OnResume()
        {
            SetPlayerControlsTimer();
        }

        void OpenVideoItem(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only additions count; removes and resets carry no NewItems.
            if (e.NewItems == null)
            {
                return;
            }

            StopVideoPlayer();

            // Only the first new item is used. Returning false runs the timer once, 300 ms after
            // the player was stopped.
            Device.StartTimer(new TimeSpan(0, 0,0, 0, 300), () => {
                ViewModel.VideoItem = (CustomVideoContentItem)e.NewItems[0]; 
                return false;
            });

            // The scroll to the top is animated and not awaited.
            scrollView.ScrollToAsync(0, 0, true);

            PlayerButtons.IsVisible = true;

            if (DeviceInfo.Instance.IsTablet())
            {
                PlayerProgressTablet.IsVisible = true;
            }
            else
            {
                PlayerProgressPhone.IsVisible = true;
            }
        }

        void AddToFavorites(object sender, EventArgs e)
        {
            // The button's CommandParameter carries the item the button belongs to.
            CustomVideoContentItem item = (CustomVideoContentItem)((ImageButton)sender).CommandParameter;
            ViewModel.AddToFavorites(item);
      
        }
        void RemoveFromFavorites(object sender, EventArgs e)
        {
            CustomVideoContentItem item = (CustomVideoContentItem)((ImageButton)sender).CommandParameter;
            ViewModel.RemoveFromFavorites(item);
        }

        // PlayerControls
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e) 
        {
            // A tap shows the controls and restarts the countdown when they are hidden, and hides
            // them at once when they are shown.
            if(!PlayerButtons.IsVisible)
            {
                PlayerControlsTimerStarted();
                SetPlayerControlsTimer();
            }
            else
            {
                PlayerControlsTimerFinished();
            }
            
        }

        private void SetPlayerControlsTimer()
        {
            // The first call creates a five-second timer. Later calls stop and start it to restart
            // the countdown. Both paths show the controls.
            if (PlayerControlTimer == null)
            {
                PlayerControlTimer = new CustomTimer(new TimeSpan(0,0,5), PlayerControlsTimerFinished);  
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

            if (DeviceInfo.Instance.IsTablet())
            {
                PlayerProgressTablet.IsVisible = true;
            }
            else
            {
                PlayerProgressPhone.IsVisible = true;
            }
        }

        private void PlayerControlsTimerFinished()
        {
            PlayerButtons.IsVisible = false;

            if (DeviceInfo.Instance.IsTablet())
            {
                PlayerProgressTablet.IsVisible = false;
            }
            else
            {
                PlayerProgressPhone.IsVisible = false;
            }
        }

        private async void PlayVideo_Event(object sender, EventArgs e) 
        {
            // After an iOS finish the queue is empty, so PrepareVideoPlayer loads the item again;
            // it plays it and starts the analytics itself, so nothing is toggled here.
            if (Device.RuntimePlatform == "iOS" && ViewModel.VideoFinished) {
                ViewModel.VideoFinished = false; 
                PrepareVideoPlayer();
                return;
            }

            // Analytics are started on every press. PlayPause toggles, so a press while playing
            // pauses the video.
            ViewModel.StartVideoAnalytics();
            await CrossMediaManager.Current.PlayPause();
            SetPlayerControlsTimer();
        }

        private void PauseVideo_Event(object sender, EventArgs e) 
        {
            CrossMediaManager.Current.Pause();
            SetPlayerControlsTimer();
        }

        private void BackVideo_Event(object sender, EventArgs e) 
        {
            // The step size is left to the media manager.
            CrossMediaManager.Current.StepBackward();
            SetPlayerControlsTimer();
        }

        private void ForwardVideo_Event(object sender, EventArgs e)
        {
            CrossMediaManager.Current.StepForward();
            SetPlayerControlsTimer();
        }

        private void OpenFullScreen_Event(object sender, EventArgs e) {
            // Stopping the timer keeps the controls from hiding during the switch to full screen.
            if(PlayerControlTimer != null)
            {
                PlayerControlTimer.Stop();
            }
            var deviceInfo = DeviceInfo.Instance;
            // A tablet held in portrait stays in portrait; phones and tablets in landscape go to
            // landscape.
            if (deviceInfo.IsTablet() && deviceInfo.IsOrientationPortrait()) {
                orientation = OrientationValue.Portrait;
            }else{
                orientation = OrientationValue.Landscape;
            }

            // Nothing happens unless the direct parent is a VideoPage.
            if(Parent is VideoPage)
            {
                (Parent as VideoPage).UpdateStatusBarVisibility(false);
                (Parent as VideoPage).SetOrientationManually(orientation, true);
            }
        }

        private void SliderSeek_Event(object sender, EventArgs e) {
            // The slider value is taken as a fraction of the duration: 0.25 of a 600 second video
            // is 150, a seek to 2:30. The cast drops any fraction of a second.
            int sliderValue = (int)((sender as Slider).Value * ViewModel.VideoItem.DurationInSeconds);
            CrossMediaManager.Current.SeekTo(new TimeSpan(0, 0, sliderValue));
        }

        private void recommendationsIOS_BindingContextChanged(object sender, EventArgs e)
        {
            // The list is emptied and hidden only on iOS, once the view model is gone and
            // CloseVideoView has run.
            if(Device.RuntimePlatform == "iOS" && ViewModel == null && isInPortrait == false)
            {
                recommendationsIOS.ItemsSource = new ObservableCollection<CustomVideoContentItem>();
                recommendationsIOS.IsVisible = false; 
            }
        }
    }
}
