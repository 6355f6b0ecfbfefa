/*
 * Builds, in code, the visual tree of one side-menu row for a Telerik list view: a black grid with
 * a 56-unit content row above a 1-unit separator. The bound item supplies ThumbnailUrl for the
 * icon and Title for the label. Its IsSelected value drives opacity triggers on both and the
 * visibility of a white underline. LoadDataTemplate resolves its named styles through FindStyle,
 * which searches parentValues first and then the application resources.
 */
using System.Collections.Generic;
using MelmeVex.Resources;
using VelbeNo.Client;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace MelmeVex.Views.ContentPages.Menu
{
    public partial class Menu : Grid
    {
        private sealed partial class SideMenuItemTemplate
        {
            /// <summary>
            /// Resource providers consulted in order by FindStyle; entries that are not
            /// VisualElement are skipped, and the array must be set before LoadDataTemplate runs
            /// because FindStyle iterates it without a null check.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Creates a new cell and element tree on every call, so rows never share elements; the
            /// result is returned as object, so callers cast it.
            /// </summary>
            internal object LoadDataTemplate()
            {
                ListViewTemplateCell cell = new ListViewTemplateCell();
                NameScope nameScope = new NameScope();
                // A fresh name scope per cell keeps the _iconSideMenu and _labelSideMenu
                // registrations from colliding between rows.
                NameScope.SetNameScope(cell, nameScope);

                Grid itemGrid = new Grid();
                itemGrid.ColumnSpacing = 0.0;
                itemGrid.RowSpacing = 0.0;
                CompressedLayout.SetIsHeadless(itemGrid, true);
                itemGrid.Background = new SolidColorBrush(Color.Black);
                // Row 0 holds the 56-unit content and row 1 the 1-unit separator, so each item is
                // 57 units tall.
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(56) });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

                BoxView separator = new BoxView();
                Grid.SetRow(separator, 1);
                // FindStyle throws KeyNotFoundException for a missing key, which aborts building
                // the whole cell.
                separator.Style = FindStyle("borderBottomStyle");
                itemGrid.Children.Add(separator);

                StackLayout rowLayout = new StackLayout();
                Grid.SetRow(rowLayout, 0);

                Grid contentGrid = new Grid();
                contentGrid.HorizontalOptions = LayoutOptions.StartAndExpand;
                contentGrid.ColumnSpacing = 0.0;
                contentGrid.RowSpacing = 0.0;
                contentGrid.HeightRequest = 56.0;
                // The fixed 56-unit first column matches the content height, giving the icon a 56
                // by 56 slot; the title column takes the remaining width.
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(56) });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                Image iconSideMenu = new Image();
                ((INameScope)nameScope).RegisterName("_iconSideMenu", iconSideMenu);
                // StyleId falls back to the registered name only when nothing has set it yet.
                if (iconSideMenu.StyleId == null)
                {
                    iconSideMenu.StyleId = "_iconSideMenu";
                }
                Grid.SetColumn(iconSideMenu, 0);
                iconSideMenu.SetBinding(Image.SourceProperty, new Binding("ThumbnailUrl"));
                iconSideMenu.Aspect = Aspect.AspectFit;
                iconSideMenu.Style = FindStyle("sideMenuIconStyle");

                // The two triggers compare IsSelected against the strings False and True; an
                // unselected item is dimmed to 0.8 opacity and a selected one is shown at 1.0.
                DataTrigger iconUnselectedTrigger = new DataTrigger(typeof(Image));
                iconUnselectedTrigger.Binding = new Binding("IsSelected");
                iconUnselectedTrigger.Value = "False";
                iconUnselectedTrigger.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.8 });
                iconSideMenu.Triggers.Add(iconUnselectedTrigger);

                DataTrigger iconSelectedTrigger = new DataTrigger(typeof(Image));
                iconSelectedTrigger.Binding = new Binding("IsSelected");
                iconSelectedTrigger.Value = "True";
                iconSelectedTrigger.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 1.0 });
                iconSideMenu.Triggers.Add(iconSelectedTrigger);
                contentGrid.Children.Add(iconSideMenu);

                StackLayout titleLayout = new StackLayout();
                titleLayout.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
                titleLayout.Spacing = 0.0;
                Grid.SetColumn(titleLayout, 1);
                titleLayout.VerticalOptions = LayoutOptions.CenterAndExpand;
                titleLayout.HorizontalOptions = LayoutOptions.Start;

                Label labelSideMenu = new Label();
                ((INameScope)nameScope).RegisterName("_labelSideMenu", labelSideMenu);
                if (labelSideMenu.StyleId == null)
                {
                    labelSideMenu.StyleId = "_labelSideMenu";
                }
                Grid.SetColumn(labelSideMenu, 1);
                labelSideMenu.SetBinding(Label.TextProperty, new Binding("Title"));
                labelSideMenu.Style = FindStyle("sideMenuLabelStyle");

                // Same opacity pair as the icon, so icon and title dim and brighten together.
                DataTrigger labelUnselectedTrigger = new DataTrigger(typeof(Label));
                labelUnselectedTrigger.Binding = new Binding("IsSelected");
                labelUnselectedTrigger.Value = "False";
                labelUnselectedTrigger.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.8 });
                labelSideMenu.Triggers.Add(labelUnselectedTrigger);

                DataTrigger labelSelectedTrigger = new DataTrigger(typeof(Label));
                labelSelectedTrigger.Binding = new Binding("IsSelected");
                labelSelectedTrigger.Value = "True";
                labelSelectedTrigger.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 1.0 });
                labelSideMenu.Triggers.Add(labelSelectedTrigger);
                titleLayout.Children.Add(labelSideMenu);

                BoxView underline = new BoxView();
                underline.HeightRequest = 2.0;
                underline.BackgroundColor = Color.White;
                // The underline is visible only under the selected item and is indented 16 units
                // from the title's left edge.
                underline.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSelected"));
                underline.VerticalOptions = LayoutOptions.StartAndExpand;
                underline.Margin = new Thickness(16.0, 0.0, 0.0, 0.0);
                titleLayout.Children.Add(underline);

                contentGrid.Children.Add(titleLayout);
                rowLayout.Children.Add(contentGrid);
                itemGrid.Children.Add(rowLayout);
                // Only itemGrid becomes the cell's view; every other element created above hangs
                // beneath it.
                cell.View = itemGrid;
                return cell;
            }

            private Style FindStyle(string key)
            {
                foreach (object parent in parentValues)
                {
                    // Providers are searched in parentValues order, so the first one holding the
                    // key wins. A value under the key that is not a Style makes the cast throw.
                    if (parent is VisualElement provider && provider.Resources.TryGetValue(key, out object value))
                    {
                        return (Style)value;
                    }
                }
                // Application resources are searched only after every entry in parentValues; a
                // null Application.Current skips straight to the exception.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object applicationValue))
                {
                    return (Style)applicationValue;
                }
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }
    }
}
