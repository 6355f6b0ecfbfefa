/*
 * Backs the favorites screen. Init keeps the opened item and calls LoadEntries, which opens the
 * item's page and then starts ReloadFavorites without awaiting it. ReloadFavorites fetches the
 * favorites menu from the page's default data provider and publishes its items as ChannelList
 * along with HasFavorites. Both loaders track failures and offer to close or retry, and a retry
 * from either one restarts at LoadEntries, so Page is reloaded before the favorites.
 * FavoritesItemTapCommand opens a video page and blocks further taps until the next Init with an
 * item.
 */
using VelbeNo.Client.ViewModels;
using VelbeNo.Client.Services.Navigation;
using System.Windows.Input;
using SymeNix.AppServices.Models;
using SymeNix.AppServices.Services;
using VelbeNo.Client.Models;
using VelbeNo.Client.Models.Interfaces;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using System;
using VelbeNo.Client.Models.Commands;
using Microsoft.AppCenter.Crashes;
using MelmeVex.Resources;
using MelmeVex.Interfaces;

namespace MelmeVex.ViewModels
{
    public class FavoritesPageViewModel : ViewModelBase<CustomVideoMenuItem>
    {
        #region Private variables

        /// <summary>
        /// Kept from the last non-null Init; LoadEntries and every retry read its command.
        /// </summary>
        CustomVideoMenuItem item;
        ModelPage page;
        CustomMenu _PageMenu;
        ObservableCollection<IMenuItem> _ChannelList;

        /// <summary>
        /// True whenever the service returned a menu, even one with no items; false only for a null
        /// menu.
        /// </summary>
        bool _HasFavorites;

        PageService OpenPageService { get; set; }
        VideoService VideoService { get; set; }      

        #endregion

        #region Constructor

        /// <summary>
        /// Set back to true by Init only when Init gets an item.
        /// </summary>
        bool _IsNotBlockingUI = true;
        public FavoritesPageViewModel(INavigationService navService) : base(navService)
        {
            OpenPageService = new PageService();
            VideoService = new VideoService();
           
            FavoritesItemTapCommand = new Command(ExecuteFavoritesItemTapCommand);
        }
        #endregion

        #region Event Handlers
        public override void Init(CustomVideoMenuItem item)
        {
            // The page calls Init() on every appearing, which arrives here as null; the item it was
            // opened with is kept for a retry.
            if (item == null) return;
            this.item = item;

            LoadEntries();

            // Set after LoadEntries has started. LoadEntries returns at its first await, so taps
            // are enabled while the page is still loading.
            IsNotBlockingUI = true;
           
        }


        public async void LoadEntries()
        {
            IsBusy = true;
            // Set when the user picks retry: the new load clears IsBusy itself.
            bool retrying = false;
            try
            {
                // The command must be an OpenPageCommand; otherwise itmCommand is null and the
                // next line throws into the catch.
                OpenPageCommand itmCommand = item.Command as OpenPageCommand;
                
                if (itmCommand.DataProviderLink != null)
                {
                    string favoritesProviderUrl = itmCommand.DataProviderLink.Url.TrimStart('/');

                    Page = await OpenPageService.OpenPageByDataProviderAsync(favoritesProviderUrl);
                    // Not awaited: ReloadFavorites returns at its own first await, so this
                    // method's finally clears IsBusy while the favorites are still loading. Errors
                    // from that load go to ReloadFavorites' own catch, not this one.
                    ReloadFavorites();
                }
            }
            catch (Exception ex) 
            {
                Crashes.TrackError(ex);

                // True means the close button was chosen; the return still runs the finally, which
                // clears IsBusy because retrying is false.
                if (await Application.Current.MainPage.DisplayAlert(AppResources.ErrorTitle, AppResources.ErrorMessage, AppResources.ErrorCloseApp, AppResources.ErrorRetry))
                {
                    DependencyService.Get<IScreenManager>().CloseApp();
                    return;
                }

                retrying = true;
                // Not awaited; the new call has already set IsBusy true, and retrying keeps this
                // call's finally from clearing it.
                LoadEntries();
            }
            finally 
            { 
                if (!retrying)
                    IsBusy = false; 
            }
        }
        /// <summary>
        /// Needs Page from LoadEntries: a null Page throws on the first check and lands in the
        /// catch. Being public, it can be called to fetch the favorites again from the current Page
        /// without reopening it.
        /// </summary>
        public async void ReloadFavorites()
        {
            bool retrying = false;
            try
            {
                // With no default data provider nothing changes: ChannelList and HasFavorites keep
                // their values.
                if (Page.DefaultDataProvider != null && !string.IsNullOrEmpty(Page.DefaultDataProvider.Url))
                {
                    string dataProvider = Page.DefaultDataProvider.Url.TrimStart('/');

                    PageMenu = await VideoService.LoadFavoritesAsync(dataProvider);
                    // A null menu means no favorites, and the list is replaced by an empty one
                    // rather than left with its old items.
                    if (PageMenu == null)
                    {
                        ChannelList = new ObservableCollection<IMenuItem>();
                        HasFavorites = false;

                    } else
                    {
                        // The items are copied into a new collection, so later changes to
                        // PageMenu.MenuItems do not show in ChannelList.
                        ObservableCollection<IMenuItem> newData = new ObservableCollection<IMenuItem>(PageMenu.MenuItems);

                        ChannelList = newData;
                        HasFavorites = true;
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

                retrying = true;
                // A failed favorites fetch reloads the whole page through LoadEntries, which then
                // calls this method again.
                LoadEntries();
            }
            finally 
            { 
                if (!retrying)
                    IsBusy = false; 
            }
        }

        public ICommand FavoritesItemTapCommand { get; }
        void ExecuteFavoritesItemTapCommand(object parameter)
        {
            // Parameters that are not a CustomVideoMenuItem are ignored and leave taps enabled; a
            // valid tap navigates once and then blocks until Init.
            if (!(parameter is CustomVideoMenuItem menuItem))
                return;
            
            if (IsNotBlockingUI)
                NavService.NavigateTo<VideoPageViewModel, CustomVideoMenuItem>(menuItem);

            IsNotBlockingUI = false;            
        }
        #endregion

        #region Getter and Setter

        public ModelPage Page
        {
            get { return page; }
            set { page = value; OnPropertyChanged("Page"); }
        }

        /// <summary>
        /// These setters raise a change on every assignment, even with the same value.
        /// </summary>
        public CustomMenu PageMenu
        {
            get { return _PageMenu; }
            set 
            { 
                _PageMenu = value;
                OnPropertyChanged("PageMenu");
            }
        }

        public ObservableCollection<IMenuItem> ChannelList
        {
            get
            {
                return _ChannelList;
            }
            set
            {
                _ChannelList = value;
                OnPropertyChanged("ChannelList");
            }
        }

        public bool HasFavorites
        {
            get
            {
                return _HasFavorites;
            }
            set
            {
                _HasFavorites = value;
                OnPropertyChanged("HasFavorites");
            }
        }

        public bool IsNotBlockingUI
        {
            get { return _IsNotBlockingUI; }
            set { _IsNotBlockingUI = value; OnPropertyChanged(nameof(IsNotBlockingUI)); }
        }


        #endregion
    }
}
