/*
 * Backs the channels screen. Init stores the tapped menu item and starts LoadEntries, which opens
 * that item's page, takes its first menu and turns each menu entry into a ChannelListItem holding
 * a title and a data link. ChannelList_LoadData fetches one row's content by that link. It shares
 * IsBusy and ForceRefresh with LoadEntries, and the first row to finish clears both.
 * RefreshCommand sets ForceRefresh, so the page request and the next row loads pass true.
 * ItemTappedCommand opens the video page once per Init.
 */
using VelbeNo.Client.ViewModels;
using VelbeNo.Client.Services.Navigation;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using SymeNix.AppServices.Models;
using SymeNix.AppServices.Services;
using VelbeNo.Client.Models;
using VelbeNo.Client.Models.Interfaces;
using System.Collections.ObjectModel;
using Microsoft.AppCenter.Crashes;
using MelmeVex.Resources;
using MelmeVex.Interfaces;
using System.Linq;
using VelbeNo.Client.Models.Commands;

namespace MelmeVex.ViewModels
{
    public partial class ChannelsPageViewModel : ViewModelBase<CustomVideoMenuItem>
    {
        #region Private variables

        /// <summary>
        /// The last non-null item passed to Init; LoadEntries reads its command on every load,
        /// retry and refresh.
        /// </summary>
        CustomVideoMenuItem item;

        ModelPage page;
        ModelMenu _PageMenu;
        ObservableCollection<IMenuItem> _ChannelList;
        ObservableCollection<ChannelListItem> _Channels;

        bool isRefreshing;
        /// <summary>
        /// Passed by both loaders as the second argument of their service calls; a refresh sets it
        /// and any finished row load clears it.
        /// </summary>
        bool forceRefresh;

        PageService PageService { get; set; }
        VideoService VideoService { get; set; }
        #endregion

        #region Constructor

        /// <summary>
        /// Starts true so the first tap navigates; a tap sets it false and only Init sets it back.
        /// </summary>
        bool _IsNotBlockingUI = true;
        public ChannelsPageViewModel(INavigationService navService) : base(navService)
        {
            PageService  = new PageService();
            VideoService = new VideoService();

            ItemTappedCommand = new Command(ExecuteItemTappedCommand);
            RefreshCommand = new Command(ExecuteRefreshCommand); 
        }
        #endregion

        #region Event Handlers
        public override void Init(CustomVideoMenuItem item)
        {
            // Taps work again on every Init, also the Init(null) of the page appearing again after
            // a video; a null item keeps the loaded channels and does not load.
            IsNotBlockingUI  = true;
            if (item == null) return;

            this.item        = item;

            LoadEntries();
        }

        /// <summary>
        /// Loads the page of the item's link (bypassing the cache on a refresh) and makes one
        /// channel row per entry of its first menu. IsBusy is cleared by ChannelList_LoadData once
        /// a row has loaded, or here when there is no row.
        /// </summary>
        async void LoadEntries()
        {
            IsBusy = true;
            try
            {
                // The item's command is expected to be an OpenPageCommand; any other command makes
                // data null and the next line throws into the catch.
                var data = item.Command as OpenPageCommand;

                // Without a link the page is not reopened and the rows are built from the PageMenu
                // of the previous load; with no previous load PageMenu is null and the loop throws
                // into the catch.
                if (data.DataProviderLink != null)
                {
                    // TrimStart removes every leading slash, not only one, e.g. "//channels/a"
                    // becomes "channels/a".
                    var providerLink = data.DataProviderLink.Url.TrimStart('/');

                    Page = await PageService.OpenPageByDataProviderAsync(providerLink, ForceRefresh);
                    // Only the first menu of the page is used; a page without menus leaves
                    // PageMenu null.
                    PageMenu = Page.MenuCast<ModelMenu>().FirstOrDefault();
                }

                // The row link stays untrimmed, because LoadChannelAsync drops the first character
                // itself.
                var channels = new ObservableCollection<ChannelListItem>();
                foreach (var menuItem in PageMenu.MenuItemsCast<ModelMenuItem>())
                {
                    // An entry whose command is not a LoadDataCommand, or has no link, gets a null
                    // link, which ChannelList_LoadData answers with an empty list.
                    channels.Add(new ChannelListItem
                    {
                        Title = menuItem.Title,
                        DataProviderLink = (menuItem.Command as LoadDataCommand)?.DataProviderLink?.Url
                    });
                }
                // A new collection is assigned instead of refilling the old one, so the reference
                // changes and the setter raises Channels.
                Channels = channels;

                // With at least one row, IsBusy stays true until a row finishes loading.
                if (channels.Count == 0)
                    IsBusy = false;
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
                // DisplayAlert returns true for the first button (close the app) and false for the
                // second (retry). A retry starts a new LoadEntries without awaiting it, and IsBusy
                // stays true because nothing here clears it.
                if (await Application.Current.MainPage.DisplayAlert(AppResources.ErrorTitle, AppResources.ErrorMessage, AppResources.ErrorCloseApp, AppResources.ErrorRetry))
                    DependencyService.Get<IScreenManager>().CloseApp();
                else
                    LoadEntries();
            }
        }

        /// <summary>
        /// Fetches one channel's menu items by its link. A null or empty link, or any failure
        /// (tracked, not shown to the user), yields an empty collection, so callers never get null.
        /// </summary>
        internal async Task<ObservableCollection<IMenuItem>> ChannelList_LoadData(string dataProviderLink)
        {
            try
            {
                if (!string.IsNullOrEmpty(dataProviderLink))
                {
                    ModelMenu menu = await VideoService.LoadChannelAsync(dataProviderLink, ForceRefresh);

                    return new ObservableCollection<IMenuItem>(menu.MenuItems);
                }                
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
            finally
            {
                // Runs after every call, early returns included. The first row to finish ends the
                // busy state and the forced refresh, so rows that call after it pass false again.
                IsBusy = false;
                ForceRefresh = false;
            }

            return new ObservableCollection<IMenuItem>();
        }

        public ICommand RefreshCommand { get; }
        /// <summary>
        /// LoadEntries returns at its first await, so IsRefreshing is back to false almost at once.
        /// The guard only stops a second refresh during that synchronous start, and IsBusy covers
        /// the load that keeps running.
        /// </summary>
        void ExecuteRefreshCommand()
        {
            if (IsRefreshing) return;

            IsRefreshing = true;
            // Set before LoadEntries so the page request and the row loads that follow pass true.
            ForceRefresh = true;

            LoadEntries();
            IsRefreshing = false;
        }

        public ICommand ItemTappedCommand { get; }
        /// <summary>
        /// Only the first tap after Init navigates; later taps, e.g. a double tap, find
        /// IsNotBlockingUI false and do nothing until Init runs again. Parameters that are not a
        /// CustomVideoMenuItem are ignored and leave taps enabled.
        /// </summary>
        void ExecuteItemTappedCommand(object parameter)
        {
            if (!(parameter is CustomVideoMenuItem menuItem)) return;

            if (IsNotBlockingUI) { NavService.NavigateTo<VideoPageViewModel, CustomVideoMenuItem>(menuItem); }

            IsNotBlockingUI = false;
        }
            #endregion

        #region Getter and Setter

        /// <summary>
        /// Raises a change on every set, even when the same page is assigned again.
        /// </summary>
        public ModelPage Page
        {
            get { return page; }
            set { page = value; OnPropertyChanged("Page"); }
        }

        /// <summary>
        /// PageMenu, ChannelList and Channels raise a change only when a different reference is
        /// assigned.
        /// </summary>
        public ModelMenu PageMenu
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

        public ObservableCollection<IMenuItem> ChannelList
        {
            get { return _ChannelList; }
            set
            {
                if (value != _ChannelList)
                {
                    _ChannelList = value;
                    OnPropertyChanged("ChannelList");
                }
            }
        }

        public ObservableCollection<ChannelListItem> Channels
        {
            get { return _Channels; }
            set
            {
                if (value != _Channels)
                {
                    _Channels = value;
                    OnPropertyChanged("Channels");
                }
            }
        }

        public bool IsNotBlockingUI
        {
            get { return _IsNotBlockingUI; }
            set { _IsNotBlockingUI = value; OnPropertyChanged(nameof(IsNotBlockingUI)); }
        }

        public bool IsRefreshing 
        { 
            get { return isRefreshing; }
            set { isRefreshing = value; OnPropertyChanged(nameof(IsRefreshing)); }
        }

        /// <summary>
        /// Raises only on an actual change, so clearing it after each row load adds no
        /// notifications once it is already false.
        /// </summary>
        public bool ForceRefresh
        {
            get { return forceRefresh; }
            set { 
                if (value != forceRefresh)
                {                    
                    forceRefresh = value; 
                    OnPropertyChanged(nameof(ForceRefresh));
                }
            }
        }
        #endregion
    }
}
