// Stand-in for Telerik UI for Xamarin (BorderStyle): the border description RadEntry takes.
using Xamarin.Forms;

namespace Telerik.XamarinForms.Input
{
    /// <summary>
    /// Nothing here draws these values: RadEntry only stores its BorderStyle, whereas Telerik's
    /// RadEntry paints its border from it.
    /// </summary>
    public class BorderStyle : BindableObject
    {
        public static readonly BindableProperty BorderThicknessProperty =
            BindableProperty.Create(nameof(BorderThickness), typeof(Thickness), typeof(BorderStyle), default(Thickness));

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(BorderStyle), Color.Default);

        public Thickness BorderThickness
        {
            get => (Thickness)GetValue(BorderThicknessProperty);
            set => SetValue(BorderThicknessProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }
    }
}
