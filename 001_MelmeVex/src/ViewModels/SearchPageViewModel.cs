using SymeNix.AppServices.Models;
using SymeNix.AppServices.Services;
using Xamarin.Forms;
using System;
using VelbeNo.Client.Models;
using VelbeNo.Client.ViewModels;
using VelbeNo.Client.Services.Navigation;
using VelbeNo.Client.Models.Commands;
using VelbeNo.Client.Models.Interfaces;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Microsoft.AppCenter.Crashes;

namespace MelmeVex.ViewModels
{
    /// <summary>
    /// Defines the <see cref="SearchPageViewModel" />.
    /// </summary>
    public class SearchPageViewModel : ViewModelBase<CustomVideoMenuItem>
    {
        /// <summary>
        /// Gets or sets the Service.
        /// </summary>
        private PageService OpenPageService { get; set; }

        /// <summary>
        /// Gets or sets the Service.
        /// </summary>
        private VideoService VideoService { get; set; }

        /// <summary>
        /// Defines the item.
        /// </summary>
        private CustomVideoMenuItem item;

        /// <summary>
        /// Gets or sets the backing field <see cref="Page"/>.
        /// </summary>
        private ModelPage page;

        /// <summary>
        /// Gets or sets the page.
        /// </summary>
        public ModelPage Page
        {
            get { return page; }
            set
            {
                page = value;
                OnPropertyChanged(nameof(Page));
            }
        }

        /// <summary>
        /// Gets or sets the backing field <see cref="PageMenu"/>.
        /// </summary>
        private CustomMenu _PageMenu;

        /// <summary>
        /// Gets or sets the page menu.
        /// </summary>
        public CustomMenu PageMenu
        {
            get { return _PageMenu; }
            set
            {
                _PageMenu = value;
                OnPropertyChanged(nameof(PageMenu));
            }
        }

        /// <summary>
        /// Gets or sets the backing field <see cref="ChannelList"/>.
        /// </summary>
        private ObservableCollection<IMenuItem> _ChannelList;

        /// <summary>
        /// Gets or sets the channels.
        /// </summary>
        public ObservableCollection<IMenuItem> ChannelList
        {
            get { return _ChannelList; }
            set
            {
                _ChannelList = value;
                OnPropertyChanged(nameof(ChannelList));
            }
        }

        /// <summary>
        /// Defines the backing field <see cref="SearchTextResult"/>.
        /// </summary>
        private string _SearchTextResult;

        /// <summary>
        /// Gets or sets the search result text.
        /// </summary>
        public string SearchTextResult
        {
            get { return _SearchTextResult; }
            set
            {
                _SearchTextResult = value;
                OnPropertyChanged(nameof(SearchTextResult));
            }
        }

        /// <summary>
        /// Defines the _IsNotBlockingUI.
        /// </summary>
        private bool _IsNotBlockingUI = true;

        /// <summary>
        /// Gets or sets a value indicating whether IsNotBlockingUI.
        /// </summary>
        public bool IsNotBlockingUI
        {
            get
            {
                return _IsNotBlockingUI;
            }
            set
            {
                _IsNotBlockingUI = value;
                OnPropertyChanged(nameof(IsNotBlockingUI));
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchPageViewModel"/> class.
        /// </summary>
        /// <param name="navService">The navService<see cref="INavigationService"/>.</param>
        public SearchPageViewModel(INavigationService navService) : base(navService)
        {
            OpenPageService = new PageService();
            VideoService = new VideoService();
            SearchCommand = new Command(ExecuteSearchCommand);
            ItemTappedCommand = new Command(ExecuteItemTappedCommand);
        }

        /// <summary>
        /// The Init.
        /// </summary>
        /// <param name="item">The item<see cref="CustomVideoMenuItem"/>.</param>
        public override void Init(CustomVideoMenuItem item)
        {
            // The flag is reset before the null check, so taps work again on return even when no
            // item is passed.
            IsNotBlockingUI = true;

            if (item == null)
                return;
            this.item = item;

            // LoadEntries is async void. A search started before Page is loaded reads Page while
            // it is still unset and shows the error dialog.
            LoadEntries();
        }

        /// <summary>
        /// The LoadEntries.
        /// </summary>
        private async void LoadEntries()
        {
            var data = item.Command as OpenPageCommand;

            // Busy only while a page is loaded; the finally below clears it.
            if (data.DataProviderLink != null)
            {
                IsBusy = true;
                try
                {
                    // TrimStart removes all leading slashes, e.g. "/search" becomes "search".
                    var providerLink = data.DataProviderLink.Url.TrimStart('/');

                    Page = await OpenPageService.OpenPageByDataProviderAsync(providerLink, false);
                }
                catch (Exception e)
                {
                    Crashes.TrackError(e);
                    // DisplayAlert returns true for the close-app button and false for retry.
                    bool closeApp = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Resources.AppResources.ErrorTitle, Resources.AppResources.ErrorMessage, Resources.AppResources.ErrorCloseApp, Resources.AppResources.ErrorRetry);
                    if (closeApp)
                        DependencyService.Get<Interfaces.IScreenManager>().CloseApp();
                    else
                        LoadEntries();
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }

        /// <summary>
        /// The SearchEntries.
        /// </summary>
        /// <param name="searchText">The searchText<see cref="string"/>.</param>
        private async void SearchEntries(string searchText)
        {
            IsBusy = true;
            try
            {
                // This reads Page, which LoadEntries sets; before it is loaded the read fails
                // into the catch below.
                var providerLink = Page.DefaultDataProvider.Url.TrimStart('/');
                // An empty search text clears the heading and the results instead of querying the
                // service.
                if (searchText != "")
                {
                    PageMenu = await VideoService.SearchVideosAsync(providerLink, searchText);
                    var items = new ObservableCollection<IMenuItem>(PageMenu.MenuItems);

                    // The heading is the localized prefix, a space, and the search text, e.g.
                    // prefix "Results for" and text "sedan" give "Results for sedan".
                    SearchTextResult = Resources.AppResources.SearchResult + " " + searchText;

                    // ChannelList is assigned only after the search succeeds, so a failed search
                    // leaves the previous results on screen.
                    ChannelList = items;
                }
                else
                {
                    SearchTextResult = "";
                    ChannelList = new ObservableCollection<IMenuItem>();
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
                // DisplayAlert returns true for the close-app button and false for retry.
                bool closeApp = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Resources.AppResources.ErrorTitle, Resources.AppResources.ErrorMessage, Resources.AppResources.ErrorCloseApp, Resources.AppResources.ErrorRetry);
                if (closeApp)
                    DependencyService.Get<Interfaces.IScreenManager>().CloseApp();
                else
                    SearchEntries(searchText);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Gets the SearchCommand.
        /// </summary>
        public ICommand SearchCommand { get; }

        /// <summary>
        /// The ExecuteSearchCommand.
        /// </summary>
        /// <param name="p">The p<see cref="object"/>.</param>
        void ExecuteSearchCommand(object p)
        {
            // A parameter that is not a string becomes null here.
            string search = p as string;

            // Empty text (null from an empty entry) is not searched, so clearing the search box
            // keeps the current results.
            if (!string.IsNullOrEmpty(search))
                SearchEntries(search);
        }

        /// <summary>
        /// Gets or sets the SearchItemTapCommand.
        /// </summary>
        public ICommand SearchItemTapCommand { get; set; }

        /// <summary>
        /// Gets the ItemTappedCommand.
        /// </summary>
        public ICommand ItemTappedCommand { get; }

        /// <summary>
        /// The ExecuteItemTappedCommand.
        /// </summary>
        /// <param name="item">The item<see cref="object"/>.</param>
        private void ExecuteItemTappedCommand(object item)
        {
            if (!(item is CustomVideoMenuItem menuItem))
                return;

            // Only the first tap navigates. Later taps do nothing until Init sets the flag back to
            // true.
            if (IsNotBlockingUI)
            {
                NavService.NavigateTo<VideoPageViewModel, CustomVideoMenuItem>(menuItem);
            }

            IsNotBlockingUI = false;
        }
    }
}
