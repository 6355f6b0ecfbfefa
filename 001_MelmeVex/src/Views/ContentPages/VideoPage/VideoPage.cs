using MelmeVex.Interfaces;
using MelmeVex.ViewModels;
using MelmeVex.Views.BaseContent;
using MelmeVex.Views.ContentPages.VideoPage.ContentViews.FullScreenContent;
using MelmeVex.Views.ContentPages.VideoPage.ContentViews.PortraitContent;
using Xamarin.Forms;

namespace MelmeVex.Views.ContentPages.VideoPage
{
    /// <summary>
    /// Shows one video. Its Content is the PortraitContent, or the FullScreenContent while full
    /// screen; both inherit the page's VideoPageViewModel and share the one media player.
    /// </summary>
    public class VideoPage : BaseContentPage
    {
        private readonly PortraitContent portraitContent;
        private FullScreenContent fullScreenContent;
        private OrientationValue orientation;

        private VideoPageViewModel ViewModel => BindingContext as VideoPageViewModel;

        /// <summary>
        /// Set when the user leaves the page with back, so a size change during the pop does not
        /// switch the content any more.
        /// </summary>
        public bool IsBackBtnPressed { get; set; }

        /// <summary>
        /// True when the video was opened from a push notification; back then rebuilds the home
        /// page, because there is no page below to return to.
        /// </summary>
        public bool FromDeeplink => ViewModel != null && ViewModel.FromDeeplink;

        public VideoPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            portraitContent = new PortraitContent();
            Content = portraitContent;
        }

        /// <summary>
        /// Shows the full-screen content when fullScreen is set, the portrait content otherwise.
        /// The player keeps running across the switch.
        /// </summary>
        public void SetOrientationManually(OrientationValue orientation, bool fullScreen)
        {
            this.orientation = orientation;
            if (fullScreen)
            {
                if (fullScreenContent == null)
                {
                    fullScreenContent = new FullScreenContent();
                }
                portraitContent.CloseVideoView();
                Content = fullScreenContent;
                fullScreenContent.ResizeVideoView();
            }
            else
            {
                fullScreenContent?.CloseVideoView();
                Content = portraitContent;
                portraitContent.ResizeVideoView();
            }
        }

        public void UpdateStatusBarVisibility(bool visible)
        {
            // Only iOS reads this setting; elsewhere the status bar follows the platform.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetPrefersStatusBarHidden(this,
                visible ? Xamarin.Forms.PlatformConfiguration.iOSSpecific.StatusBarHiddenMode.Default : Xamarin.Forms.PlatformConfiguration.iOSSpecific.StatusBarHiddenMode.True);
        }

        public void OnSleep()
        {
            if (Content == fullScreenContent)
            {
                fullScreenContent.OnSleep();
            }
            else
            {
                portraitContent.OnSleep();
            }
        }

        public void OnResume()
        {
            if (Content == fullScreenContent)
            {
                fullScreenContent.OnResume();
            }
            else
            {
                portraitContent.OnResume();
            }
        }

        /// <summary>
        /// Phones have no full-screen buttons: turning the phone switches the content.
        /// </summary>
        protected override void OnOrientationChanged(OrientationValue newOrientation)
        {
            if (orientation != newOrientation && !IsBackBtnPressed && Device.Idiom == TargetIdiom.Phone)
            {
                UpdateStatusBarVisibility(newOrientation == OrientationValue.Portrait);
                SetOrientationManually(newOrientation, newOrientation == OrientationValue.Landscape);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            IsBackBtnPressed = true;
            if (FromDeeplink)
            {
                ((App)Application.Current).SetHomePage();
                return true;
            }
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// The page turns with the device (the home page may have locked it to portrait).
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            MessagingCenter.Send(this, "allowLandScapePortrait");
        }

        /// <summary>
        /// Leaving the page, by back, home or a page opened on top, ends the video: the player is
        /// stopped and emptied, so the next video page can start its own video.
        /// </summary>
        protected override void OnDisappearing()
        {
            if (Content == fullScreenContent)
            {
                fullScreenContent.StopVideoPlayer();
            }
            else
            {
                portraitContent.StopVideoPlayer();
            }
            DependencyService.Get<IScreenManager>().KeepScreenOn(false);
            base.OnDisappearing();
        }
    }
}
