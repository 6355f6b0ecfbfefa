// Stand-in for Telerik UI for Xamarin (RadBorder): the bordered container, a plain ContentView (the
// app's XAML sets none of its border properties).
using Xamarin.Forms;

namespace Telerik.XamarinForms.Primitives
{
    public class RadBorder : ContentView
    {
    }
}
