/*
 * Backs the live stream page. Init keeps the item, marks a deeplink entry and calls LoadEntries,
 * which opens the item's page and loads the video details from its default data provider, taking
 * the first content item as LiveEvent. LiveStreamShow and LiveStreamClose report that event to
 * analytics, and the close call adds the player's current position. Both therefore need LiveEvent
 * loaded first.
 */
using VelbeNo.Client.ViewModels;
using SymeNix.AppServices.Models;
using System;
using VelbeNo.Client.Services.Navigation;
using SymeNix.AppServices.Services;
using MediaManager;
using MediaManager.Library;
using MediaManager.Media;
using MediaManager.Playback;
using MediaManager.Video;
using Client = VelbeNo.Client.Models;
using VelbeNo.Client.Managers;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using MelmeVex.Resources;
using MelmeVex.Interfaces;

namespace MelmeVex.ViewModels
{
    public class LivePageViewModel : ViewModelBase<CustomVideoMenuItem>
    {
        #region Private variables

        CustomVideoMenuItem item;
        Client.ModelPage page;

        Client.ModelMenu _PageMenu;
        CustomVideoContentItem _LiveEvent;

        /// <summary>
        /// Set true by Init for an item whose Code is "Deeplink"; this class never sets it back to
        /// false.
        /// </summary>
        public bool FromDeeplink { get; set; }
        PageService PageService { get; set; }
        VideoService VideoService { get; set; }
        #endregion

        #region Constructor
        public LivePageViewModel(INavigationService navService) : base(navService)
        {
            PageService = new PageService();
            VideoService = new VideoService();
        }
        #endregion

        #region Event Handlers


        public override void Init(CustomVideoMenuItem item)
        {
            // Init needs a non-null item, because item.Code is read right away.
            this.item = item;

            if (!string.IsNullOrEmpty(item.Code) && item.Code == "Deeplink") FromDeeplink = true;

            LoadEntries();
        }

        async void LoadEntries()
        {
            Client.Commands.OpenPageCommand itmCommand = item.Command as Client.Commands.OpenPageCommand;

            // Busy only while a page is loaded; the finally below clears it.
            if (itmCommand.DataProviderLink != null)
            {
                IsBusy = true;
                try
                {
                    string providerUrl = itmCommand.DataProviderLink.Url.TrimStart('/');

                    Page = await PageService.OpenPageByDataProviderAsync(providerUrl);
                    // Page and its DefaultDataProvider must be non-null here, or this throws into
                    // the catch; an empty URL just leaves LiveEvent unchanged.
                    if (!string.IsNullOrEmpty(Page.DefaultDataProvider.Url))
                    {
                        string url = Page.DefaultDataProvider.Url.TrimStart('/');
                        CustomVideoContentList video = await VideoService.VideoDetailsAsync(url);

                        // Only the first content item is used. An empty list throws into the
                        // catch, and an item of another type sets LiveEvent to null through the
                        // as-cast.
                        if (video.ContentItems != null)
                        {
                            LiveEvent = video.ContentItems[0] as CustomVideoContentItem;
                        }                        
                    }

                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);

                    // True means close; otherwise the load restarts without being awaited.
                    if (await Application.Current.MainPage.DisplayAlert(AppResources.ErrorTitle, AppResources.ErrorMessage, AppResources.ErrorCloseApp, AppResources.ErrorRetry))
                    {
                        DependencyService.Get<IScreenManager>().CloseApp();
                        return;
                    }

                    LoadEntries();
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }

        public void LiveStreamShow()
        {
            // Reports the loaded event's title, video id and duration; LiveEvent must be set or
            // this throws.
            AnalyticsManager.Instance.LiveStreamShow(LiveEvent.Title, LiveEvent.VideoId, LiveEvent.DurationInSeconds);
        }

        public void LiveStreamClose()
        {
            // The player's current position cut to whole seconds, e.g. 125.8 s gives 125. It is
            // the playback position, not a sum of time watched, so seeking changes it.
            int durationWatched = (int)CrossMediaManager.Current.Position.TotalSeconds;
            AnalyticsManager.Instance.LiveStreamClose(LiveEvent.Title, LiveEvent.VideoId, LiveEvent.DurationInSeconds, durationWatched);
        }

        #endregion

        #region Getter and Setter

        public Client.ModelPage Page
        {
            get { return page; }
            set { page = value; OnPropertyChanged("Page"); }
        }

        public Client.ModelMenu PageMenu
        {
            get { return _PageMenu; }
            set
            {
                if (value != _PageMenu)
                {
                    _PageMenu = value;
                    OnPropertyChanged("PageMenu");
                }
            }
        }

        /// <summary>
        /// Raises a change only when a different item is assigned, so a reload returning the same
        /// instance stays silent.
        /// </summary>
        public CustomVideoContentItem LiveEvent
        {
            get { return _LiveEvent; }
            set
            {
                if (value != _LiveEvent)
                {
                    _LiveEvent = value;
                    OnPropertyChanged("LiveEvent");
                }
            }
        }
        #endregion
    }
}
