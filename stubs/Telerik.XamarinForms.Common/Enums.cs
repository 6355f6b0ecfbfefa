// Stand-in for Telerik UI for Xamarin (Telerik.XamarinForms.Common): the enums the app's lists and
// slide view take.
namespace Telerik.XamarinForms.Common
{
    public enum Orientation
    {
        Vertical,
        Horizontal
    }

    public enum LoadOnDemandMode
    {
        Automatic,
        Manual
    }
}
