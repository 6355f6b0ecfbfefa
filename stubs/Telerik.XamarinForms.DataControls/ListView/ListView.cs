// Stand-in for Telerik UI for Xamarin (RadListView's ListView namespace): the item cell, item style,
// layout definitions and tap arguments of RadListView.
using System;
using Xamarin.Forms;

namespace Telerik.XamarinForms.DataControls.ListView
{
    /// <summary>The cell an item template makes; RadListView shows its View for the item.</summary>
    public class ListViewTemplateCell : ViewCell
    {
    }

    public class ItemTapEventArgs : EventArgs
    {
        public ItemTapEventArgs(object item)
        {
            Item = item;
        }

        public object Item { get; }
    }

    /// <summary>
    /// Only None and Top exist here; the library's enum also names the other sides.
    /// </summary>
    public enum Location
    {
        None,
        Top
    }

    /// <summary>
    /// These only hold values. Nothing in these classes draws with them, while the library paints
    /// each item's text, background and border from them.
    /// </summary>
    public class ListViewItemStyle : BindableObject
    {
        public static readonly BindableProperty TextCellTextColorProperty =
            BindableProperty.Create(nameof(TextCellTextColor), typeof(Color), typeof(ListViewItemStyle), Color.Default);

        public static readonly BindableProperty BackgroundColorProperty =
            BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(ListViewItemStyle), Color.Default);

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(ListViewItemStyle), Color.Default);

        public static readonly BindableProperty BorderLocationProperty =
            BindableProperty.Create(nameof(BorderLocation), typeof(Location), typeof(ListViewItemStyle), Location.None);

        public static readonly BindableProperty BorderWidthProperty =
            BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(ListViewItemStyle), 0d);

        public Color TextCellTextColor
        {
            get => (Color)GetValue(TextCellTextColorProperty);
            set => SetValue(TextCellTextColorProperty, value);
        }

        public Color BackgroundColor
        {
            get => (Color)GetValue(BackgroundColorProperty);
            set => SetValue(BackgroundColorProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public Location BorderLocation
        {
            get => (Location)GetValue(BorderLocationProperty);
            set => SetValue(BorderLocationProperty, value);
        }

        public double BorderWidth
        {
            get => (double)GetValue(BorderWidthProperty);
            set => SetValue(BorderWidthProperty, value);
        }
    }

    /// <summary>How RadListView stacks its item views: direction and spacing between them.</summary>
    public abstract class ListViewLayoutBase : BindableObject
    {
        public static readonly BindableProperty OrientationProperty =
            BindableProperty.Create(nameof(Orientation), typeof(Common.Orientation), typeof(ListViewLayoutBase), Common.Orientation.Vertical);

        public static readonly BindableProperty HorizontalItemSpacingProperty =
            BindableProperty.Create(nameof(HorizontalItemSpacing), typeof(double), typeof(ListViewLayoutBase), 0d);

        public Common.Orientation Orientation
        {
            get => (Common.Orientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        public double HorizontalItemSpacing
        {
            get => (double)GetValue(HorizontalItemSpacingProperty);
            set => SetValue(HorizontalItemSpacingProperty, value);
        }
    }

    public class ListViewLinearLayout : ListViewLayoutBase
    {
    }
}
