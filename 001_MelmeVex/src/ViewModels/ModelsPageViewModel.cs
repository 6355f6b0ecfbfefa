using SymeNix.AppServices.Models;
using SymeNix.AppServices.Services;
using Xamarin.Forms;
using System;
using VelbeNo.Client.Models;
using System.Linq;
using VelbeNo.Client.ViewModels;
using VelbeNo.Client.Services.Navigation;
using VelbeNo.Client.Models.Commands;
using VelbeNo.Client.Models.Interfaces;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.AppCenter.Crashes;

namespace MelmeVex.ViewModels
{
    /// <summary>
    /// Defines the <see cref="ModelsPageViewModel" />.
    /// </summary>
    public class ModelsPageViewModel : ViewModelBase<CustomVideoMenuItem>
    {
        /// <summary>
        /// Gets or sets the Service.
        /// </summary>
        private PageService PageService { get; set; }

        /// <summary>
        /// Gets or sets the Service.
        /// </summary>
        private VideoService VideoService { get; set; }

        /// <summary>
        /// Gets or sets the Item.
        /// </summary>
        private CustomVideoMenuItem Item { get; set; }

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
        private ModelMenu pageMenu;

        /// <summary>
        /// Gets or sets the page menu.
        /// </summary>
        public ModelMenu PageMenu
        {
            get { return pageMenu; }
            set
            {
                pageMenu = value;
                OnPropertyChanged(nameof(PageMenu));
            }
        }

        /// <summary>
        /// Gets or sets the backing field <see cref="SelectedModelTitle"/>.
        /// </summary>
        private string _SelectedModelTitle;

        /// <summary>
        /// Gets or sets the selected model title.
        /// </summary>
        public string SelectedModelTitle
        {
            get { return _SelectedModelTitle; }
            set
            {
                // The equality check skips the change notification when the same title is assigned
                // again, so bindings only refresh on a real change.
                if (value != this._SelectedModelTitle)
                {
                    _SelectedModelTitle = value;
                    OnPropertyChanged(nameof(SelectedModelTitle));
                }
            }
        }

        private string _SelectedModelDataProviderLink;
        public string SelectedModelDataProviderLink
        {
            get { return _SelectedModelDataProviderLink; }
            set
            {
                if (value != this._SelectedModelDataProviderLink)
                {
                    _SelectedModelDataProviderLink = value;
                    OnPropertyChanged(nameof(SelectedModelDataProviderLink));
                }
            }
        }

        /// <summary>
        /// Gets or sets the backing field <see cref="ModelList"/>.
        /// </summary>
        private ObservableCollection<ModelListItem> _ModelList;

        /// <summary>
        /// Gets or sets the model list.
        /// </summary>
        public ObservableCollection<ModelListItem> ModelList
        {
            get { return _ModelList; }
            set
            {
                if (value != this._ModelList)
                {
                    _ModelList = value;
                    OnPropertyChanged(nameof(ModelList));
                }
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
        /// Initializes a new instance of the <see cref="ModelsPageViewModel"/> class.
        /// </summary>
        /// <param name="navService">The navService<see cref="INavigationService"/>.</param>
        public ModelsPageViewModel(INavigationService navService) : base(navService)
        {
            PageService = new PageService();
            VideoService = new VideoService();
            ItemTappedCommand = new Command(ExecuteItemTappedCommand);
        }

        /// <summary>
        /// The Init.
        /// </summary>
        /// <param name="item">The item<see cref="CustomVideoMenuItem"/>.</param>
        public override void Init(CustomVideoMenuItem item)
        {
            // Item is stored before the null check, so a null item replaces any earlier one and
            // loading is skipped, while the lists already shown stay as they were.
            Item = item;
            if (item == null)
                return;

            // LoadEntries is async void, so Init returns at its first await and does not wait for
            // the load to finish. Load errors are handled inside LoadEntries, not here.
            LoadEntries();
            // Resetting the flag on every Init allows taps again after returning from a video
            // page, because a tap clears the flag.
            IsNotBlockingUI = true;
        }

        /// <summary>
        /// The LoadEntries.
        /// </summary>
        private async void LoadEntries()
        {
            // ChannelList_LoadData clears IsBusy in its finally block; without models it is
            // cleared here.
            IsBusy = true;
            try
            {
                var data = (Item.Command as OpenPageCommand);

                // Without a data provider link no page is fetched, and PageMenu keeps whatever
                // value it already had.
                if (data.DataProviderLink != null)
                {
                    // TrimStart removes every leading slash, e.g. "/models/list" becomes
                    // "models/list" and "//x" becomes "x".
                    var providerLink = data.DataProviderLink.Url.TrimStart('/');

                    Page = await PageService.OpenPageByDataProviderAsync(providerLink, false);
                    // Only the first ModelMenu on the page is used. If the page has none, PageMenu
                    // becomes null.
                    PageMenu = Page.MenuCast<ModelMenu>().FirstOrDefault();
                }

                // The match on the view name "ModelList" is ordinal and case-sensitive. Only the
                // first matching menu item supplies the models; without one the list is empty.
                var menuModels = PageMenu?.MenuItemsCast<ModelMenuItem>().Where(menu => menu.View.Name.Equals("ModelList")).FirstOrDefault();


                var modelList = new ObservableCollection<ModelListItem>();

                foreach (var item in menuModels?.MenuItemsCast<ModelMenuItem>() ?? Enumerable.Empty<ModelMenuItem>())
                {
                    // Each child's command must be a LoadDataCommand. Any other command type
                    // throws an InvalidCastException, which goes to the catch below.
                    var modelItem = new ModelListItem()
                    {
                        ModelTitle = item.Title,
                        DataProviderLink = ((LoadDataCommand)item.Command)?.DataProviderLink?.Url
                    };
                    modelList.Add(modelItem);
                }

                // The list is built completely first and then assigned once, so bindings get one
                // change notification instead of one per Add.
                ModelList = modelList;

                // The first model is preselected. With an empty list both the title and the link
                // become null.
                SelectedModelTitle = ModelList.FirstOrDefault()?.ModelTitle;
                SelectedModelDataProviderLink = ModelList.FirstOrDefault()?.DataProviderLink;

                if (modelList.Count == 0)
                    IsBusy = false;
            }
            catch (Exception e)
            {
                // The error is reported before the dialog opens, so it is recorded even if the
                // user then closes the app.
                Crashes.TrackError(e);
                // DisplayAlert returns true for the accept button, which here is the close-app
                // text, and false for retry.
                bool closeApp = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Resources.AppResources.ErrorTitle,
                                                                                              Resources.AppResources.ErrorMessage,
                                                                                              Resources.AppResources.ErrorCloseApp,
                                                                                              Resources.AppResources.ErrorRetry);
                if (closeApp)
                    DependencyService.Get<Interfaces.IScreenManager>().CloseApp();
                else
                    LoadEntries();
            }
        }

        /// <summary>
        /// The ChannelList_LoadData.
        /// </summary>
        /// <param name="dataProviderLink">The dataProviderLink<see cref="string"/>.</param>
        /// <returns>The <see cref="ObservableCollection{IMenuItem}"/>.</returns>
        internal async Task<ObservableCollection<IMenuItem>> ChannelList_LoadData(string dataProviderLink)
        {
            // On a null or empty link, or on any failure, this method returns an empty collection,
            // so callers never get null. Failures are only reported and no dialog is shown.
            try
            {
                if (!string.IsNullOrEmpty(dataProviderLink))
                {
                    var menu = await VideoService.LoadChannelAsync(dataProviderLink, false);
                    return new ObservableCollection<IMenuItem>(menu.MenuItems);
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
            finally
            {
                // This clears the busy state that LoadEntries set, both on success and on failure.
                IsBusy = false;
            }
            return new ObservableCollection<IMenuItem>();
        }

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
            // Tap parameters of any other type are ignored.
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
