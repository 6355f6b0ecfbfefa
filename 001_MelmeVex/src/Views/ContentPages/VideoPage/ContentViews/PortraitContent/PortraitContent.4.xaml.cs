using VelbeNo.Client.Models;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelmeVex.Views.ContentPages.VideoPage.ContentViews.PortraitContent
{
    public partial class PortraitContent : ContentView
    {
    }
}
