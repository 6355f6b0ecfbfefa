using VelbeNo.Client.ViewModels;
using SymeNix.AppServices.Models;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using VelbeNo.Client.Services.Navigation;
using SymeNix.AppServices.Services;
using MediaManager;
using Client = VelbeNo.Client.Models;
using VelbeNo.Client.Managers;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using MelmeVex.Resources;
using MelmeVex.Interfaces;

namespace MelmeVex.ViewModels
{
    /// <summary>
    /// Loads the video page and its video with recommendations, follows the player for the views and
    /// reports viewing to analytics. Favourites are kept locally by FavoritesManager.
    /// </summary>
    public class VideoPageViewModel : ViewModelBase<CustomVideoMenuItem>
    {
        #region Private variables

        CustomVideoMenuItem _MenuItem;
        Client.ModelPage page;

        CustomVideoContentItem _VideoItem;
        ObservableCollection<CustomVideoContentItem> _Recommendations;

        bool _ShowPlayControl;
        bool _IsPlaying;
        bool _VideoFinished;
        TimeSpan _TotalDuration;
        string _TotalSeconds;
        double _ProgressValue;

        /// <summary>
        /// Set between StartVideoAnalytics and EndVideoAnalytics, so a play press after a pause does
        /// not report the video again.
        /// </summary>
        bool analyticsStarted;
        readonly Stopwatch playTime = new Stopwatch();

        VideoService VideoService { get; set; }
        #endregion

        #region Constructor
        public VideoPageViewModel(INavigationService navService) : base(navService)
        {
            VideoService = new VideoService();
        }
        #endregion

        #region Event Handlers

        public override void Init(CustomVideoMenuItem item)
        {
            // A null item (the page appearing again) keeps the loaded video.
            if (item == null)
                return;

            MenuItem = item;

            LoadEntries();
        }

        async void LoadEntries()
        {
            IsBusy = true;
            try
            {
                Client.Commands.OpenPageCommand itmCommand = MenuItem.Command as Client.Commands.OpenPageCommand;

                if (itmCommand.DataProviderLink != null)
                {
                    string providerUrl = itmCommand.DataProviderLink.Url.TrimStart('/');

                    Page = await VideoService.OpenVideoPageAsync(providerUrl);
                    if (!string.IsNullOrEmpty(Page.DefaultDataProvider.Url))
                    {
                        string url = Page.DefaultDataProvider.Url.TrimStart('/');
                        // The details mark the video and its recommendations that are favourites.
                        CustomVideoContentList video = await VideoService.VideoDetailsAsync(url);

                        if (video.ContentItems != null)
                        {
                            var videoItem = video.ContentItems[0] as CustomVideoContentItem;
                            Recommendations = new ObservableCollection<CustomVideoContentItem>(videoItem.ContentItemsCast<CustomVideoContentItem>());
                            VideoItem = videoItem;
                            ShowPlayControl = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);

                if (await Application.Current.MainPage.DisplayAlert(AppResources.ErrorTitle, AppResources.ErrorMessage, AppResources.ErrorCloseApp, AppResources.ErrorRetry))
                {
                    DependencyService.Get<IScreenManager>().CloseApp();
                    return;
                }

                // Retry reloads with no limit on attempts.
                LoadEntries();
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Called with every play press: the video is reported once until EndVideoAnalytics, and
        /// the player is followed from here on.
        /// </summary>
        public void StartVideoAnalytics()
        {
            FollowPlayer(true);
            if (analyticsStarted || VideoItem == null)
                return;

            analyticsStarted = true;
            AnalyticsManager.Instance.ItemShow(VideoItem.Title, VideoItem.VideoId, VideoItem.DurationInSeconds);
        }

        /// <summary>
        /// Called when the player is stopped, before the next video is set: reports the time the
        /// video played.
        /// </summary>
        public void EndVideoAnalytics()
        {
            FollowPlayer(false);
            if (!analyticsStarted)
                return;

            analyticsStarted = false;
            AnalyticsManager.Instance.ItemClose(VideoItem.Title, VideoItem.VideoId, VideoItem.DurationInSeconds, (int)playTime.Elapsed.TotalSeconds);
            playTime.Reset();
        }

        /// <summary>
        /// Setting IsFavorite stores the favourite: FavoritesManager listens to the items that
        /// VideoDetailsAsync returned.
        /// </summary>
        public void AddToFavorites(CustomVideoContentItem item)
        {
            item.IsFavorite = true;
        }

        public void RemoveFromFavorites(CustomVideoContentItem item)
        {
            item.IsFavorite = false;
        }

        /// <summary>
        /// The player is shared by all pages, so only the video shown follows it.
        /// </summary>
        void FollowPlayer(bool follow)
        {
            var player = CrossMediaManager.Current;
            player.StateChanged -= Player_StateChanged;
            player.PositionChanged -= Player_PositionChanged;
            player.MediaItemFinished -= Player_MediaItemFinished;
            if (!follow)
            {
                playTime.Stop();
                return;
            }

            player.StateChanged += Player_StateChanged;
            player.PositionChanged += Player_PositionChanged;
            player.MediaItemFinished += Player_MediaItemFinished;
            Player_StateChanged(player, null);
        }

        void Player_StateChanged(object sender, MediaManager.Playback.StateChangedEventArgs e)
        {
            IsPlaying = CrossMediaManager.Current.IsPlaying();
            if (IsPlaying)
                playTime.Start();
            else
                playTime.Stop();
        }

        void Player_PositionChanged(object sender, MediaManager.Playback.PositionChangedEventArgs e)
        {
            TotalSeconds = e.Position.ToString(@"hh\:mm\:ss");
            // The slider runs from 0 to 1 over the video's length, as the views seek with it.
            if (VideoItem != null && VideoItem.DurationInSeconds > 0)
                ProgressValue = Math.Min(1, e.Position.TotalSeconds / VideoItem.DurationInSeconds);
        }

        void Player_MediaItemFinished(object sender, MediaManager.Media.MediaItemEventArgs e)
        {
            VideoFinished = true;
        }

        #endregion

        #region Getter and Setter

        public bool FromDeeplink { get; set; }

        public CustomVideoMenuItem MenuItem
        {
            get { return _MenuItem; }
            set { _MenuItem = value; OnPropertyChanged("MenuItem"); }
        }

        public Client.ModelPage Page
        {
            get { return page; }
            set { page = value; OnPropertyChanged("Page"); }
        }

        public CustomVideoContentItem VideoItem
        {
            get { return _VideoItem; }
            set { _VideoItem = value; OnPropertyChanged("VideoItem"); }
        }

        public ObservableCollection<CustomVideoContentItem> Recommendations
        {
            get { return _Recommendations; }
            set { _Recommendations = value; OnPropertyChanged("Recommendations"); }
        }

        public bool ShowPlayControl
        {
            get { return _ShowPlayControl; }
            set { _ShowPlayControl = value; OnPropertyChanged("ShowPlayControl"); }
        }

        public bool IsPlaying
        {
            get { return _IsPlaying; }
            set
            {
                if (value != _IsPlaying)
                {
                    _IsPlaying = value;
                    OnPropertyChanged("IsPlaying");
                }
            }
        }

        public bool VideoFinished
        {
            get { return _VideoFinished; }
            set { _VideoFinished = value; OnPropertyChanged("VideoFinished"); }
        }

        public TimeSpan TotalDuration
        {
            get { return _TotalDuration; }
            set { _TotalDuration = value; OnPropertyChanged("TotalDuration"); }
        }

        /// <summary>
        /// The elapsed time as text, e.g. "00:01:05".
        /// </summary>
        public string TotalSeconds
        {
            get { return _TotalSeconds; }
            set { _TotalSeconds = value; OnPropertyChanged("TotalSeconds"); }
        }

        public double ProgressValue
        {
            get { return _ProgressValue; }
            set { _ProgressValue = value; OnPropertyChanged("ProgressValue"); }
        }
        #endregion
    }
}
