using System.Collections.ObjectModel;
using System.Windows.Input;
using MelmeVex.Interfaces;
using SymeNix.AppServices.Models;
using VelbeNo.Client.Models;
using VelbeNo.Client.Models.Interfaces;
using VelbeNo.Client.Services.Navigation;
using VelbeNo.Client.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace MelmeVex.ViewModels
{
    /// <summary>
    /// Defines the <see cref="SettingsPageViewModel" />.
    /// </summary>
    public class SettingsPageViewModel : ViewModelBase<CustomVideoMenuItem>
    {
        /// <summary>
        /// Defines the item.
        /// </summary>
        private CustomVideoMenuItem item;

        /// <summary>
        /// Defines the tapCommand.
        /// </summary>
        private ICommand tapCommand;

        /// <summary>
        /// Defines the _Legals.
        /// </summary>
        private ObservableCollection<IMenuItem> _Legals;

        /// <summary>
        /// Gets or sets the Legals.
        /// </summary>
        public ObservableCollection<IMenuItem> Legals
        {
            get { return this._Legals; }
            set
            {
                // Assigning the same collection instance again raises no change notification.
                if (value != _Legals)
                {
                    _Legals = value;
                    OnPropertyChanged("Legals");
                }
            }
        }

        /// <summary>
        /// Defines the backing field <see cref="Page"/>.
        /// </summary>
        private ModelPage page;

        /// <summary>
        /// Gets or sets the page; the settings are no server page, so it only carries the title of
        /// the menu entry for the page header.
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
        /// Defines the isAnalyticsEnabled.
        /// </summary>
        private bool isAnalyticsEnabled;

        /// <summary>
        /// Gets or sets a value indicating whether IsAnalyticsEnabled.
        /// </summary>
        public bool IsAnalyticsEnabled
        {
            get { return isAnalyticsEnabled; }
            set
            {
                // The equality check means a repeated value raises no notification.
                if (value != this.isAnalyticsEnabled)
                {
                    isAnalyticsEnabled = value;
                    OnPropertyChanged("IsAnalyticsEnabled");
                }
            }
        }

        /// <summary>
        /// Defines the isCrashAnalyticsEnabled.
        /// </summary>
        private bool isCrashAnalyticsEnabled;

        /// <summary>
        /// Gets or sets a value indicating whether IsCrashAnalyticsEnabled.
        /// </summary>
        public bool IsCrashAnalyticsEnabled
        {
            get { return isCrashAnalyticsEnabled; }
            set
            {
                if (value != this.isCrashAnalyticsEnabled)
                {
                    isCrashAnalyticsEnabled = value;
                    OnPropertyChanged("IsCrashAnalyticsEnabled");
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsPageViewModel"/> class.
        /// </summary>
        /// <param name="navService">The navService<see cref="INavigationService"/>.</param>
        public SettingsPageViewModel(INavigationService navService) : base(navService)
        {
            tapCommand = new Command(OpenSourceLicensePage);
            // Both consent values default to true when nothing has been stored yet. They are read
            // once, when the view model is constructed.
            IsAnalyticsEnabled = Preferences.Get("IsAnalyticsEnabled", true);
            IsCrashAnalyticsEnabled = Preferences.Get("IsCrashAnalyticsEnabled", true);
        }

        /// <summary>
        /// The Init.
        /// </summary>
        /// <param name="item">The item<see cref="CustomVideoMenuItem"/>.</param>
        public override void Init(CustomVideoMenuItem item)
        {
            this.item = item;
            // A null item leaves Legals unchanged.
            if (item == null)
                return;

            Page = new ModelPage { Title = item.Title };

            // The item's menu entries are copied into a new collection, so Legals does not share
            // the item's collection.
            ObservableCollection<IMenuItem> legals = new ObservableCollection<IMenuItem>();

            foreach (IMenuItem itemMenu in item.MenuItems)
            {
                legals.Add(itemMenu);
            }

            // Legals is assigned once, after it has been filled, so the binding refreshes a single
            // time.
            Legals = legals;
        }

        /// <summary>
        /// Gets the OpenSourceLicensePageTapped.
        /// </summary>
        public ICommand OpenSourceLicensePageTapped
        {
            get
            {
                return tapCommand;
            }
        }

        /// <summary>
        /// The OpenSourceLicensePage.
        /// </summary>
        /// <param name="s">The s<see cref="object"/>.</param>
        private void OpenSourceLicensePage(object s)
        {
            // Navigation passes no parameter. The license page loads its entries from
            // LicenseManager in its own Init.
            NavService.NavigateTo<OpenSourceLicensePageViewModel>();
        }
    }
}
