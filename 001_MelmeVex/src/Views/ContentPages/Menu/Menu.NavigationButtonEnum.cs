/*
 * Nests an enum of navigation button choices inside the partial Menu grid class.
 */
using Microsoft.AppCenter.Analytics;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelmeVex.Views.ContentPages.Menu
{
    public partial class Menu : Grid
    {

        public enum NavigationButtonEnum
        {
            /// <summary>
            /// Being first, this member is zero and therefore the enum's default value.
            /// </summary>
            None,
            OpenSideMenu,
            CloseSideMenu,
            GoBack
        }
    }
}
