// Stand-in for Telerik UI for Xamarin (RadPopup): a ContentView attached to a placement target with
// the attached property RadPopup.Popup (e.g. on a page). How it shows: while IsOpen is true the popup
// itself is a child of the target's layout (the target, or the Content of a target page or
// ContentView, must be a Layout<View>, e.g. the page's root Grid, where it spans every row and
// column), so its Content is in the logical tree, inherits the layout's BindingContext and can be
// walked and tapped; IsOpen = false takes it out again.
using System;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Primitives
{
    public enum PlacementMode
    {
        Center
    }

    public class RadPopup : ContentView
    {
        public static readonly BindableProperty PopupProperty =
            BindableProperty.CreateAttached("Popup", typeof(RadPopup), typeof(RadPopup), null,
                propertyChanged: OnPopupChanged);

        public static readonly BindableProperty IsOpenProperty =
            BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(RadPopup), false,
                propertyChanged: (b, o, n) => ((RadPopup)b).UpdateOpen());

        public static readonly BindableProperty PlacementProperty =
            BindableProperty.Create(nameof(Placement), typeof(PlacementMode), typeof(RadPopup), PlacementMode.Center);

        public static readonly BindableProperty OutsideBackgroundColorProperty =
            BindableProperty.Create(nameof(OutsideBackgroundColor), typeof(Color), typeof(RadPopup), Color.Default);

        private BindableObject placementTarget;
        private Layout<View> host;

        public static RadPopup GetPopup(BindableObject target) => (RadPopup)target.GetValue(PopupProperty);

        public static void SetPopup(BindableObject target, RadPopup popup) => target.SetValue(PopupProperty, popup);

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        public PlacementMode Placement
        {
            get => (PlacementMode)GetValue(PlacementProperty);
            set => SetValue(PlacementProperty, value);
        }

        public Color OutsideBackgroundColor
        {
            get => (Color)GetValue(OutsideBackgroundColorProperty);
            set => SetValue(OutsideBackgroundColorProperty, value);
        }

        private static void OnPopupChanged(BindableObject target, object oldValue, object newValue)
        {
            if (oldValue is RadPopup oldPopup)
            {
                oldPopup.IsOpen = false;
                oldPopup.placementTarget = null;
            }

            if (newValue is RadPopup popup)
            {
                popup.placementTarget = target;
                popup.UpdateOpen();
            }
        }

        private void UpdateOpen()
        {
            if (IsOpen && host == null && placementTarget != null)
            {
                host = placementTarget as Layout<View>
                    ?? (placementTarget as ContentPage)?.Content as Layout<View>
                    ?? (placementTarget as ContentView)?.Content as Layout<View>;
                if (host == null)
                {
                    throw new InvalidOperationException("RadPopup stand-in: the placement target has no Layout<View> to open in.");
                }

                Grid.SetRowSpan(this, Math.Max(1, (host as Grid)?.RowDefinitions.Count ?? 1));
                Grid.SetColumnSpan(this, Math.Max(1, (host as Grid)?.ColumnDefinitions.Count ?? 1));
                host.Children.Add(this);
            }
            else if (!IsOpen && host != null)
            {
                host.Children.Remove(this);
                host = null;
            }
        }
    }
}
