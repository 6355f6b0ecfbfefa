/*
 * View model base that keeps the navigation service handed to its constructor, offers an empty
 * virtual Init and exposes a notifying IsBusy flag.
 */
using VelbeNo.Client.Services.Navigation;

namespace VelbeNo.Client.ViewModels
{
    public class ViewModelBase : NotifyPropertyChangedBase
    {
        private bool isBusy = false;

        protected INavigationService NavService { get; private set; }

        protected ViewModelBase(INavigationService navService)
        {
            NavService = navService;
        }

        public virtual void Init()
        {
        }

        #region busstate
        public bool IsBusy
        {
            get { return isBusy; }
            // Raises PropertyChanged on every set, even when the value is unchanged.
            set
            {
                isBusy = value;
                OnPropertyChanged(nameof(IsBusy));
            }
        }
        #endregion
    }
}
