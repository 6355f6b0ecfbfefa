using System;
using System.Collections.ObjectModel;
using VelbeNo.Client.Managers;
using VelbeNo.Client.Models;
using VelbeNo.Client.Models.Commands;
using VelbeNo.Client.Services.Navigation;
using VelbeNo.Client.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Microsoft.AppCenter.Crashes;

namespace MelmeVex.ViewModels
{
    /// <summary>
    /// Defines the <see cref="OpenSourceLicensePageViewModel" />.
    /// </summary>
    public class OpenSourceLicensePageViewModel : ViewModelBase
    {
        /// <summary>
        /// Defines the _Licenses.
        /// </summary>
        private ObservableCollection<License> _Licenses;

        /// <summary>
        /// Gets or sets the Licenses.
        /// </summary>
        public ObservableCollection<License> Licenses
        {
            get { return this._Licenses; }
            set
            {
                _Licenses = value;
                OnPropertyChanged("Licenses");
            }
        }

        /// <summary>
        /// Defines the backing field <see cref="Page"/>.
        /// </summary>
        private ModelPage page;

        /// <summary>
        /// Gets or sets the page; the licence list is no server page, so it only carries the title
        /// for the page header.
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
        /// Initializes a new instance of the <see cref="OpenSourceLicensePageViewModel"/> class.
        /// </summary>
        /// <param name="navService">The navService<see cref="INavigationService"/>.</param>
        public OpenSourceLicensePageViewModel(INavigationService navService) : base(navService)
        {
        }

        /// <summary>
        /// The Init.
        /// </summary>
        public override void Init()
        {
            Page = new ModelPage { Title = Resources.AppResources.OpenSourceLicense };
            // LoadEntries is async void, so Init does not wait for it to finish and any error is
            // handled inside it.
            LoadEntries();
        }

        /// <summary>
        /// The LoadEntries.
        /// </summary>
        private async void LoadEntries()
        {
            IsBusy = true;
            try
            {
                // The collection is filled first and then assigned once, so the binding refreshes
                // one time for the whole list.
                var result = new ObservableCollection<License>();

                foreach (var model in LicenseManager.Licenses)
                {
                    result.Add(model);
                }

                Licenses = result;
            }

            catch (Exception e)
            {
                Crashes.TrackError(e);
                // DisplayAlert returns true when the close-app button is chosen and false for
                // retry.
                bool closeApp = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Resources.AppResources.ErrorTitle, Resources.AppResources.ErrorMessage, Resources.AppResources.ErrorCloseApp, Resources.AppResources.ErrorRetry);
                if (closeApp)
                    DependencyService.Get<Interfaces.IScreenManager>().CloseApp();
                else
                    LoadEntries();
            }
            finally
            {
                // This runs only after the dialog has been answered, so the busy state stays on
                // while the dialog is open.
                IsBusy = false;
            }
        }
    }
}
