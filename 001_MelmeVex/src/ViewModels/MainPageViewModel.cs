/*
 * Drives the home screen. It loads a page description for the phone or tablet layout, takes the
 * top, home and side menus out of it by view name, and turns the home menu into hero slides and
 * channel rows. Each row later fetches its own items through ChannelList_LoadData, which ends the
 * busy state and clears ForceRefresh. After each content build, a one-second timer waits for the
 * start settings and then checks once for a live event. An active event patches the matching
 * slides, a future promo starts a per-second countdown, and the end of that countdown reloads the
 * hero stage.
 */
using VelbeNo.Client.ViewModels;
using VelbeNo.Client.Models;
using VelbeNo.Client.Models.Interfaces;
using SymeNix.AppServices.Services;
using MelmeVex.Resources;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using SymeNix.AppServices.Models;
using VelbeNo.Client.Services.Navigation;
using MelmeVex.Interfaces;
using MelmeVex.Services;
using Xamarin.Essentials;

namespace MelmeVex.ViewModels
{
    public partial class MainPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Start settings shared by the load, the timer check, the countdown and the hero reload.
        /// It is read again from LiveEventManager each time, so it may be null until the background
        /// load finishes.
        /// </summary>
        AppStartSettings appStartSetting;
        /// <summary>
        /// Set when a slide received the live event's command. A later check that finds neither a
        /// live event nor a promo uses it to reload the hero stage once.
        /// </summary>
        bool updateHero;
        PageService PageService { get; set; }
        VideoService VideoService { get; set; }
        ModelPage page;
        ModelMenu homeMenu;
        ModelMenu sideMenu;
        ModelMenu topMenu;
        ObservableCollection<ModelMenuItem> heroStageItems;
        ObservableCollection<ChannelListItem> homeChannelList;
        bool isRefreshing;
        bool isOpened;
        /// <summary>
        /// Starts true. An item tap sets it to false so that a second tap does not navigate again;
        /// Init and the refresh command set it back to true.
        /// </summary>
        bool _IsNotBlockingUI = true;
        int _LiveEventSeconds;
        int _LiveEventMinutes;
        int _LiveEventHours;
        int _LiveEventDays;
        string _LiveEventCode;
        bool _ShowCountdown;
        bool forceRefresh;
        bool menuIsVisible;

        /// <summary>
        /// The collections are created here so bindings see empty lists, not null, before the first
        /// load ends.
        /// </summary>
        public MainPageViewModel(INavigationService navService) : base(navService)
        {
            PageService = new PageService();
            VideoService = new VideoService();
            HeroStageItems = new ObservableCollection<ModelMenuItem>();
            HomeChannelList = new ObservableCollection<ChannelListItem>();

            RefreshCommand = new Command(ExecuteRefreshCommand);
            ItemTappedCommand = new Command<object>(ExecuteItemTappedCommand);
            HeroItemTappedCommand = new Command<object>(ExecuteHeroItemTappedCommand);
        }
        /// <summary>
        /// The first Init loads the page. Later calls only re-enable taps, which lets the user tap
        /// an item again after coming back to this page.
        /// </summary>
        public override void Init()
        {
            if (!isOpened)
            {
                LoadEntries();
                IsOpened = true;
            }
            IsNotBlockingUI = true;
        }
        async void LoadEntries()
        {
            // Any idiom other than Phone, such as Tablet or Desktop, gets the tablet layout.
            var isTablet = Device.Idiom == TargetIdiom.Phone ? false : true;
            IsBusy = true;
            string pageType = isTablet ? "Homepage_Tablet_2021" : "Homepage_Phone_2021";
            try
            {
				appStartSetting = LiveEventManager.Instance.AppStartSettings;

				// ForceRefresh is true only after the refresh command. ChannelList_LoadData clears
				// it once a row has loaded.
				Page = await PageService.OpenPageAsync(pageType, ForceRefresh);

                // FirstOrDefault yields null when no menu has that view name. The TopMenu and
                // SideMenu setters also publish their value to AppNavigationService.
                TopMenu = Page.MenuCast<ModelMenu>().FirstOrDefault(m => m.View.Name == "TopMenu");
                HomeMenu = Page.MenuCast<ModelMenu>().FirstOrDefault(m => m.View.Name == "HomeContentMenuView");
                SideMenu = Page.MenuCast<ModelMenu>().FirstOrDefault(m => m.View.Name == "SideMenu");
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
                // DisplayAlert returns true for the accept button, here ErrorCloseApp; Retry
                // returns false and loads again.
                if (await Application.Current.MainPage.DisplayAlert(AppResources.ErrorTitle, AppResources.ErrorMessage, AppResources.ErrorCloseApp, AppResources.ErrorRetry))
                {
                    DependencyService.Get<IScreenManager>().CloseApp();
                }
                else
                {
                    // The retry is not awaited. It runs up to its first await and then returns, so
                    // this failed call still goes on to RefreshContent with the menus it had.
                    LoadEntries();
                }
            }

            RefreshContent();
        }
        /// <summary>
        /// Builds the hero slides and the channel rows from the home menu. Both collections are
        /// replaced, because HeroStageList reacts only to a new collection. Runs after every load,
        /// also a failed one, so HomeMenu may be null.
        /// </summary>
        void RefreshContent()
        {
            var heroStageItems = new ObservableCollection<ModelMenuItem>();
            var homeChannelList = new ObservableCollection<ChannelListItem>();
            foreach (var menuItem in HomeMenu?.MenuItemsCast<ModelMenuItem>() ?? Enumerable.Empty<ModelMenuItem>())
            {
                // A row is an entry that loads data. Its URL stays untrimmed, because
                // LoadChannelAsync drops the first character itself.
                if (menuItem.Command is VelbeNo.Client.Models.Commands.LoadDataCommand loadData)
                {
                    // Only the row's title and link are kept; the items themselves are fetched
                    // when the row asks for them.
                    homeChannelList.Add(new ChannelListItem { Title = menuItem.Title, DataProviderLink = loadData.DataProviderLink?.Url });
                }
                else if (menuItem.MenuItems != null)
                {
                    // Slides are taken from the children of a non-loading entry, and only those
                    // whose view is HeroVideoItem or EventItem count. Children without a view are
                    // skipped.
                    foreach (var slide in menuItem.MenuItemsCast<ModelMenuItem>().Where(m => m.View?.Name == "HeroVideoItem" || m.View?.Name == "EventItem"))
                    {
                        heroStageItems.Add(slide);
                    }
                }
            }
            HeroStageItems = heroStageItems;
            HomeChannelList = homeChannelList;

            // Ends the pull-to-refresh state that ExecuteRefreshCommand set. Until this runs,
            // further refresh requests are ignored.
            IsRefreshing = false;
            // Each row ends the busy state when its data arrives; without rows it ends here.
            if (homeChannelList.Count == 0)
            {
                IsBusy = false;
            }

            // App loads the start settings in the background, so they may arrive after this page.
            // Once they are there, the live event is checked on the UI thread; CheckLiveEvent
            // returns false, which ends the timer.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                appStartSetting = LiveEventManager.Instance.AppStartSettings;
                // Each RefreshContent starts its own timer, so every load or refresh leads to
                // exactly one live-event check.
                return appStartSetting == null || CheckLiveEvent();
            });
        }
        /// <summary>
        /// Exactly one of three branches runs, in this order: an active live event, then a pending
        /// promo, then a reload after an earlier patch. appStartSetting is not null here, because
        /// the timer calls this only once it is set.
        /// </summary>
        void GetLiveEvent()
        {
            Console.WriteLine("### MainPageViewModel.GetLiveEvent");
            if (LiveEventManager.Instance.LiveEvent != null)
            {
                // Clearing the promo means later checks skip the countdown branch while the event
                // is live.
                appStartSetting.PromoSettings = null;
                ShowCountdown = false;
                LiveEventCode = LiveEventManager.Instance.LiveEvent.Code;
                foreach (ModelMenuItem m in HeroStageItems)
                {
                    if (m.View.Name == "EventItem" && m.Code == LiveEventManager.Instance.LiveEvent.Code)
                    {
                        // Tapping a patched slide is dispatched by ExecuteHeroItemTappedCommand
                        // according to this command's name and screen.
                        m.Command = LiveEventManager.Instance.LiveEvent.Command;
                        updateHero = true;
                    }
                }
            }
            else if (appStartSetting.PromoSettings != null && appStartSetting.PromoSettings.Code != null)
            {
                // The guard keeps a second check from starting a second countdown timer while one
                // is already running.
                if (!ShowCountdown)
                {
                    LiveEventCounter();
                }

            }
            else if (updateHero)
            {
                // Reached when no event is live and no promo is set, but slides were patched
                // earlier, so the stage is reloaded to replace them.
                UpdateHeroStage();
                updateHero = false;
            }
        }

        bool CheckLiveEvent()
        {
            GetLiveEvent();
            return false; //beendet timer
        }

        //wird aufgerufen, wenn countdown abgelaufen ist
        async void UpdateHeroStage()
        {
            // The top of the navigation stack is compared by page title.
            if (AppNavigationService.Instance.NavService.Navigation.NavigationStack.Last().Title == "LivePage")
            {
                //Zurückgehen auf Home Ansicht
                AppNavigationService.Instance.NavService.RemoveLastView();
            }

            // The collection is cleared before the reload, so the union below only adds the newly
            // loaded items, and the stage stays empty if the load throws; the failure is reported.
            HeroStageItems.Clear();

            // Without start settings there is no URL to load from, and the stage stays empty.
            if (appStartSetting != null)
            {
                try
                {
                    // Leading slashes are removed here; for example, "/hero" becomes "hero".
                    string url =  appStartSetting.LiveEventSettings.HeroStageServiceUrl.Url.TrimStart('/');
                    CustomVideoMenuItem heroStage = await PageService.LoadHeroStageAsync(url, true);
                    // After the Clear above, the union equals the loaded items with duplicates
                    // removed. A new collection is assigned, because the setter raises a change
                    // only for a different instance.
                    HeroStageItems = new ObservableCollection<ModelMenuItem>(heroStage.MenuItemsCast<ModelMenuItem>().Union(HeroStageItems));
                }
                catch (Exception e)
                {
                    Crashes.TrackError(e);
                }
            }
        }
        void LiveEventCounter()
        {
            // Both times come from the settings snapshot, not the device clock, so the countdown
            // counts from the server-provided current time.
            int sec = appStartSetting.PromoSettings.CurrentUtcSeconds;
            var uTime = appStartSetting.PromoSettings.LiveEventUtsSeconds;

            // A promo whose start time is now or already past gets no countdown.
            if (sec < uTime)
            {
                // One timer is started, for the first matching EventItem; the countdown shows only
                // while it runs, so without a matching item a later check tries again.
                foreach (ModelMenuItem m in HeroStageItems)
                {
                    if (m.View.Name == "EventItem" && m.Code == appStartSetting.PromoSettings.Code)
                    {
                        ShowCountdown = true;
                        //Set Live Event Countdown
                        //Startet nur, wenn HeroStage gesetzt
                        var countDownTime = uTime - sec;
                        Views.BaseContent.LiveEventCounter.Instance.SetCode(appStartSetting.PromoSettings.Code);
                        LiveEventCode = appStartSetting.PromoSettings.Code;
                        // The remaining seconds are split into whole units. For example, 90061
                        // gives 1 day (86400), 90061/3600 = 25 % 24 = 1 hour, 1501 % 60 = 1 minute
                        // and 1 second.
                        LiveEventDays = countDownTime / (60 * 60 * 24);
                        LiveEventHours = countDownTime / (60 * 60) % 24;
                        LiveEventMinutes = (countDownTime / 60) % 60;
                        LiveEventSeconds = countDownTime % 60;
                        
                        Device.StartTimer(new TimeSpan(0, 0, 1), () =>
                        {
                            // sec is a captured local that is advanced once per tick after the
                            // display update, so the first tick repeats the initial value. With 2
                            // seconds left, the ticks show 2, 1, 0, and the fourth tick ends the
                            // countdown.
                            if (sec <= uTime)
                            {
                                countDownTime = uTime - sec;
                                LiveEventDays = countDownTime / (60 * 60 * 24);
                                LiveEventHours = countDownTime / (60 * 60) % 24;
                                LiveEventMinutes = (countDownTime / 60) % 60;
                                LiveEventSeconds = countDownTime % 60;
                                sec++;
                                return true; // True = Repeat again, False = Stop the tim
                            }
                            else
                            {
                                //in View close countdown bzw visibility event
                                ShowCountdown = false;

                                //update Hero Stage
                                UpdateHeroStage();

                                return false;
                            }
                        });
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Called per channel row. A null or empty link, or a failed load, yields an empty
        /// collection, with the failure reported to Crashes.
        /// </summary>
        internal async Task<ObservableCollection<IMenuItem>> ChannelList_LoadData(string dataProviderLink)
        {
            try
            {
                if (!string.IsNullOrEmpty(dataProviderLink))
                {
                    // ForceRefresh is read when the call starts, so only rows that begin loading
                    // before the first load finishes pass true.
                    return new ObservableCollection<IMenuItem>((await VideoService.LoadChannelAsync(dataProviderLink, ForceRefresh)).MenuItems);
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
            finally
            {
                // Runs after every row, whether it succeeded, failed or had no link. The first
                // completed row therefore ends the busy state for the whole page.
                IsBusy = false;
                ForceRefresh = false;
            }
            return new ObservableCollection<IMenuItem>();
        }
        void ExecuteRefreshCommand()
        {
            // A pull while a refresh is running is ignored; RefreshContent clears the flag at the
            // end of the load.
            if (IsRefreshing)
            {
                return;           
            }
            IsRefreshing = true;

            // While taps are blocked after a navigation, the pull is dropped and its indicator
            // reset. Setting IsNotBlockingUI below lets the next pull load.
            if (IsNotBlockingUI)
            {
                ForceRefresh = true;
                LoadEntries();
            }
            else
            {
                IsRefreshing = false;
            }
            IsNotBlockingUI = true;
        }
        void ExecuteItemTappedCommand(object parameter)
        {
            // Only video items navigate; any other tapped object is ignored and leaves taps
            // enabled.
            if (!(parameter is CustomVideoMenuItem item))
                return;
            if (IsNotBlockingUI)
            {
                NavService.NavigateTo<VideoPageViewModel, CustomVideoMenuItem>(item);                
            }
            // Blocking after the tap keeps a quick double tap from pushing the video page twice.
            IsNotBlockingUI = false;
            
        }
        async void ExecuteHeroItemTappedCommand(object parameter)
        {
            if (parameter != null)
            {
                if (parameter is CustomVideoMenuItem item && item.Command != null)
                {
                    // The slide's action is chosen by the command name and then by the target
                    // screen. GoToSection and unknown names or screens do nothing.
                    switch (item.Command.Name)
                    {
                        case "GoToSection":
                            break;
                        case "OpenPage":

                            var command = item.Command as VelbeNo.Client.Models.Commands.OpenPageCommand;
                            switch (command.Screen)
                            {                              
                                case "VideoPage":
                                    //Video öffnen wie in Channels Liste
                                    await NavService.NavigateTo<VideoPageViewModel, CustomVideoMenuItem>(item);
                                    break;
                                case "LivestreamPage":
                                    await NavService.NavigateTo<LivePageViewModel, CustomVideoMenuItem>(item);
                                    break;
                                default:
                                    break;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        public ICommand RefreshCommand { get; }
        public ICommand ItemTappedCommand { get; }
        public ICommand HeroItemTappedCommand { get; }

        public ModelPage Page
        {
            get => page;
            set
            {
                page = value;
                OnPropertyChanged();
            }
        }
        public ModelMenu HomeMenu
        {
            get => homeMenu;
            set
            {
                // The setter compares references, so assigning the same menu raises no change.
                if (value == homeMenu) return;
                homeMenu = value;
                OnPropertyChanged();
            }
        }
        public ModelMenu SideMenu
        {
            get => sideMenu;
            set
            {
                if(value != sideMenu)
                {
                    sideMenu = value;
                    OnPropertyChanged();
                }
                // The navigation service receives the side menu on every assignment, even when it
                // is unchanged or null.
                AppNavigationService.Instance.SideMenu = sideMenu;
            }
        }
        public ModelMenu TopMenu
        {
            get => topMenu;
            set
            {
                topMenu = value;
                OnPropertyChanged();
                AppNavigationService.Instance.TopMenu = value;
            }
        }
        public ObservableCollection<ModelMenuItem> HeroStageItems
        {
            get => heroStageItems;
            set
            {
                // Only a different collection instance raises a change. Adding to or clearing the
                // current instance is reported by the collection itself.
                if (value == heroStageItems) return;
                heroStageItems = value;
                OnPropertyChanged();
            }
        }
        public ObservableCollection<ChannelListItem> HomeChannelList
        {
            get => homeChannelList;
            set
            {
                if (value == homeChannelList) return;
                homeChannelList = value;
                OnPropertyChanged();
            }
        }
        public bool IsRefreshing
        {
            get => isRefreshing;
            set
            {
                isRefreshing = value;
                OnPropertyChanged();
            }
        }
        public bool IsOpened
        {
            get => isOpened;
            set
            {
                isOpened = value;
                OnPropertyChanged();
            }
        }
        public bool IsNotBlockingUI
        {
            get => _IsNotBlockingUI;
            set
            {
                _IsNotBlockingUI = value;
                OnPropertyChanged();
            }
        }
        public int LiveEventSeconds
        {
            get { return _LiveEventSeconds; }
            set
            {
                // Each countdown part raises a change only when its value differs. Seconds change
                // on every tick, while days change rarely.
                if (value != _LiveEventSeconds)
                {
                    _LiveEventSeconds = value;
                    OnPropertyChanged("LiveEventSeconds");
                }
            }
        }
        public int LiveEventMinutes
        {
            get { return _LiveEventMinutes; }
            set
            {
                if (value != _LiveEventMinutes)
                {
                    _LiveEventMinutes = value;
                    OnPropertyChanged("LiveEventMinutes");
                }
            }
        }
        public int LiveEventHours
        {
            get { return _LiveEventHours; }
            set
            {
                if (value != _LiveEventHours)
                {
                    _LiveEventHours = value;
                    OnPropertyChanged("LiveEventHours");
                }
            }
        }
        public int LiveEventDays
        {
            get { return _LiveEventDays; }
            set
            {
                if (value != _LiveEventDays)
                {
                    _LiveEventDays = value;
                    OnPropertyChanged("LiveEventDays");
                }
            }
        }
        public string LiveEventCode
        {
            get { return _LiveEventCode; }
            set
            {
                if (value != _LiveEventCode)
                {
                    _LiveEventCode = value;
                    OnPropertyChanged("LiveEventCode");
                }
            }

        }
        public bool ShowCountdown
        {
            get { return _ShowCountdown; }
            set
            {
                if (value != _ShowCountdown)
                {
                    _ShowCountdown = value;
                    OnPropertyChanged("ShowCountdown");
                }
            }
        }
        public bool ForceRefresh
        {
            get => forceRefresh;
            set
            {
                // The refresh command sets this to true, and ChannelList_LoadData clears it once a
                // row has loaded.
                if (value == forceRefresh) return;
                forceRefresh = value;
                OnPropertyChanged();
            }
        }
        public bool MenuIsVisible
        {
            get => menuIsVisible;
            set
            {
                if (value == menuIsVisible) return;
                menuIsVisible = value;
                OnPropertyChanged();
            }
        }
    }
}
