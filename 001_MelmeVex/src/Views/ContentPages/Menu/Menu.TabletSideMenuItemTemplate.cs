/*
 * Builds the tablet side menu's item template: a Telerik list cell with an icon, a title and a
 * selection underline, bound to each item's ThumbnailUrl, Title and IsSelected. Styles come from
 * FindTabletStyle, and paired triggers from CreateOpacityTrigger dim unselected rows.
 */
using System;
using Ninject;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelmeVex.Views.ContentPages.Menu
{
    public partial class Menu : Grid
    {
        private DataTemplate CreateTabletSideMenuItemTemplate()
        {
            // The lambda runs once per cell it is asked for, so no control is shared between rows;
            // each row is a fixed 56-unit icon column beside a star-width text column.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    HeightRequest = 56
                };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(56) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(56) });

                var iconSideMenu = new Image();
                Grid.SetColumn(iconSideMenu, 0);
                iconSideMenu.SetBinding(Image.SourceProperty, "ThumbnailUrl");
                iconSideMenu.Aspect = Aspect.AspectFit;
                // If neither resource dictionary holds the key, this is null and the image keeps
                // its default styling.
                iconSideMenu.Style = FindTabletStyle("sideMenuIconStyle");
                iconSideMenu.HeightRequest = 56;
                iconSideMenu.WidthRequest = 56;
                // The two triggers cover both states: an unselected item shows at 0.8 opacity, a
                // selected one at 1.
                iconSideMenu.Triggers.Add(CreateOpacityTrigger(typeof(Image), false, 0.8));
                iconSideMenu.Triggers.Add(CreateOpacityTrigger(typeof(Image), true, 1d));
                grid.Children.Add(iconSideMenu);

                // The negative top margin lifts the centred title and marker by 8 units, and zero
                // spacing keeps the marker directly under the text.
                var stack = new StackLayout
                {
                    Margin = new Thickness(16, -8, 0, 0),
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetColumn(stack, 1);

                var labelSideMenu = new Label();
                Grid.SetColumn(labelSideMenu, 1);
                labelSideMenu.SetBinding(Label.TextProperty, "Title");
                labelSideMenu.Style = FindTabletStyle("sideMenuLabelStyle");
                labelSideMenu.Triggers.Add(CreateOpacityTrigger(typeof(Label), false, 0.8));
                labelSideMenu.Triggers.Add(CreateOpacityTrigger(typeof(Label), true, 1d));
                stack.Children.Add(labelSideMenu);

                var selectionMarker = new BoxView
                {
                    HeightRequest = 2,
                    BackgroundColor = Color.White
                };
                // The 2-unit white underline shows only while the item's IsSelected is true.
                selectionMarker.SetBinding(VisualElement.IsVisibleProperty, "IsSelected");
                selectionMarker.VerticalOptions = LayoutOptions.StartAndExpand;
                selectionMarker.Margin = new Thickness(16, 0, 0, 0);
                stack.Children.Add(selectionMarker);

                grid.Children.Add(stack);

                return new ListViewTemplateCell { View = grid };
            });
        }

        /// <summary>
        /// The trigger sets Opacity while the bound IsSelected equals isSelected; targetType must
        /// match the element it is added to.
        /// </summary>
        private static DataTrigger CreateOpacityTrigger(Type targetType, bool isSelected, double opacity)
        {
            var trigger = new DataTrigger(targetType)
            {
                Binding = new Binding("IsSelected"),
                Value = isSelected
            };
            trigger.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = opacity });
            return trigger;
        }

        private Style FindTabletStyle(string key)
        {
            // This menu's own resources win over application-wide ones; a non-Style value under
            // the key returns null without checking the application.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value as Style;
            }
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value as Style;
            }
            return null;
        }
    }
}
