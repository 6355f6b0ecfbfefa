/*
 * Navigation contract keyed by view-model type: NavigateTo picks its target through a
 * ViewModelBase-derived type argument, optionally passing one parameter. CanGoBackChanged signals
 * when back navigation becomes available or unavailable.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using VelbeNo.Client.ViewModels;

namespace VelbeNo.Client.Services.Navigation
{
    public interface INavigationService
    {
        bool CanGoBack { get; }

        event PropertyChangedEventHandler CanGoBackChanged;

        Task NavigateTo<TVM>()
            where TVM : ViewModelBase;

        Task NavigateTo<TVM, TParameter>(TParameter parameter)
            where TVM : ViewModelBase;
        
        Task GoBack();

        void RemoveLastView();

        void ClearBackStack();

        void NavigateToUri(Uri uri);
    }
}
