/*
 * Builds the row template for language entries in the side menu's Telerik list view. Each row
 * stacks a title label over a thin white underline on a black background. Both views bind to the
 * item's Title and IsSelected properties. The label's style comes from FindStyle, which checks
 * this Grid's own resources before the application's.
 */
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelmeVex.Views.ContentPages.Menu
{
    public partial class Menu : Grid
    {
        private DataTemplate CreateLanguageMenuItemTemplate()
        {
            // The factory runs each time a row is created, so every row gets its own label,
            // underline and stack.
            return new DataTemplate(() =>
            {
                var labelSideMenu = new Label
                {
                    StyleId = "_labelSideMenu",
                    Style = FindStyle("sideMenuLabelStyle"),
                    Margin = new Thickness(0, 0, 0, 0),
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetColumn(labelSideMenu, 1);
                labelSideMenu.SetBinding(Label.TextProperty, new Binding("Title"));

                // Triggers keyed on IsSelected set opacity to 0.8 for unselected items and 1 for
                // selected ones, and give selected items an 8-unit top margin.
                labelSideMenu.Triggers.Add(new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("IsSelected"),
                    Value = "False",
                    Setters = { new Setter { Property = VisualElement.OpacityProperty, Value = 0.8 } }
                });
                labelSideMenu.Triggers.Add(new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("IsSelected"),
                    Value = "True",
                    Setters = { new Setter { Property = VisualElement.OpacityProperty, Value = 1d } }
                });
                labelSideMenu.Triggers.Add(new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("IsSelected"),
                    Value = "True",
                    Setters = { new Setter { Property = View.MarginProperty, Value = new Thickness(0, 8, 0, 0) } }
                });

                // The negative top margin of 8 pulls the two-unit-high underline up toward the
                // label above it.
                var underline = new BoxView
                {
                    HeightRequest = 2,
                    BackgroundColor = Color.White,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0, -8, 0, 0)
                };
                // The underline is visible only while the bound item's IsSelected is true.
                underline.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSelected"));

                var stackLayout = new StackLayout
                {
                    Spacing = 0,
                    Margin = new Thickness(0, 0, 0, 0),
                    Background = new SolidColorBrush(Color.Black)
                };
                stackLayout.Children.Add(labelSideMenu);
                stackLayout.Children.Add(underline);

                return new ListViewTemplateCell
                {
                    View = stackLayout
                };
            });
        }

        private Style FindStyle(string key)
        {
            // Only this Grid's own dictionary is searched here, not its ancestors'. The
            // application dictionary is the fallback.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                // If the key matches a value that is not a Style, the result is null and the
                // application lookup is skipped.
                return value as Style;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value as Style;
            }

            // A null result leaves the label without an explicit style.
            return null;
        }
    }
}
