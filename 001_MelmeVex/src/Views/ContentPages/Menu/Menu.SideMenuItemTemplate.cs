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
        private sealed partial class h
        {
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                ListViewTemplateCell _listViewTemplateCell = new ListViewTemplateCell();
                // Each cell gets its own name scope, so "_iconSideMenu" and "_labelSideMenu" are
                // registered once per cell and do not clash across list rows.
                NameScope __nameScope_listViewTemplateCell = new NameScope();
                NameScope.SetNameScope(_listViewTemplateCell, __nameScope_listViewTemplateCell);

                Grid _SideMenuItem = new Grid();
                _SideMenuItem.ColumnSpacing = 0.0;
                _SideMenuItem.RowSpacing = 0.0;
                CompressedLayout.SetIsHeadless(_SideMenuItem, true);
                _SideMenuItem.Background = new SolidColorBrush(Color.Black);
                // Row 0 is the 56-unit item and row 1 is the 1-unit separator, so each entry is 57
                // units tall.
                _SideMenuItem.RowDefinitions.Add(new RowDefinition { Height = new GridLength(56) });
                _SideMenuItem.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

                BoxView _separator = new BoxView();
                // The separator goes in the 1-unit row below the content.
                Grid.SetRow(_separator, 1);
                _separator.Style = FindStyle("borderBottomStyle");
                _SideMenuItem.Children.Add(_separator);

                StackLayout _row_SideMenuItem = new StackLayout();
                Grid.SetRow(_row_SideMenuItem, 0);

                Grid _item_SideMenuItem = new Grid();
                _item_SideMenuItem.HorizontalOptions = LayoutOptions.StartAndExpand;
                _item_SideMenuItem.ColumnSpacing = 0.0;
                _item_SideMenuItem.RowSpacing = 0.0;
                _item_SideMenuItem.HeightRequest = 56.0;
                // The first column is 56 wide, matching the 56 row height, so the icon sits in a
                // square cell. The title takes the remaining width.
                _item_SideMenuItem.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(56) });
                _item_SideMenuItem.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                Image __sideMenuIcon = new Image();
                ((INameScope)__nameScope_listViewTemplateCell).RegisterName("_iconSideMenu", __sideMenuIcon);
                // StyleId is filled only when empty, so a value set by a style or platform code is
                // kept.
                if (__sideMenuIcon.StyleId == null)
                {
                    __sideMenuIcon.StyleId = "_iconSideMenu";
                }
                Grid.SetColumn(__sideMenuIcon, 0);
                __sideMenuIcon.SetBinding(Image.SourceProperty, new Binding("ThumbnailUrl"));
                __sideMenuIcon.Aspect = Aspect.AspectFit;
                __sideMenuIcon.Style = FindStyle("sideMenuIconStyle");

                DataTrigger _item_SideMenuItem_dataTrigger1 = new DataTrigger(typeof(Image));
                _item_SideMenuItem_dataTrigger1.Binding = new Binding("IsSelected");
                // The two triggers cover both IsSelected states: opacity 0.8 when unselected and
                // 1.0 when selected. Removing either one leaves that state at whatever opacity the
                // style sets.
                _item_SideMenuItem_dataTrigger1.Value = "False";
                _item_SideMenuItem_dataTrigger1.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.8 });
                __sideMenuIcon.Triggers.Add(_item_SideMenuItem_dataTrigger1);

                DataTrigger _item_SideMenuItem_dataTrigger2 = new DataTrigger(typeof(Image));
                _item_SideMenuItem_dataTrigger2.Binding = new Binding("IsSelected");
                _item_SideMenuItem_dataTrigger2.Value = "True";
                _item_SideMenuItem_dataTrigger2.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 1.0 });
                __sideMenuIcon.Triggers.Add(_item_SideMenuItem_dataTrigger2);
                _item_SideMenuItem.Children.Add(__sideMenuIcon);

                StackLayout _SideMenuItem_StackLayout = new StackLayout();
                _SideMenuItem_StackLayout.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
                _SideMenuItem_StackLayout.Spacing = 0.0;
                Grid.SetColumn(_SideMenuItem_StackLayout, 1);
                // The title and underline are centred vertically as a group, so the 2-unit
                // underline sits just below the text.
                _SideMenuItem_StackLayout.VerticalOptions = LayoutOptions.CenterAndExpand;
                _SideMenuItem_StackLayout.HorizontalOptions = LayoutOptions.Start;

                Label __sideMenuLabel = new Label();
                ((INameScope)__nameScope_listViewTemplateCell).RegisterName("_labelSideMenu", __sideMenuLabel);
                if (__sideMenuLabel.StyleId == null)
                {
                    __sideMenuLabel.StyleId = "_labelSideMenu";
                }
                Grid.SetColumn(__sideMenuLabel, 1);
                __sideMenuLabel.SetBinding(Label.TextProperty, new Binding("Title"));
                __sideMenuLabel.Style = FindStyle("sideMenuLabelStyle");

                DataTrigger _new_SideMenuItem_dataTrigger1 = new DataTrigger(typeof(Label));
                _new_SideMenuItem_dataTrigger1.Binding = new Binding("IsSelected");
                _new_SideMenuItem_dataTrigger1.Value = "False";
                _new_SideMenuItem_dataTrigger1.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.8 });
                __sideMenuLabel.Triggers.Add(_new_SideMenuItem_dataTrigger1);

                DataTrigger _new_SideMenuItem_dataTrigger2 = new DataTrigger(typeof(Label));
                _new_SideMenuItem_dataTrigger2.Binding = new Binding("IsSelected");
                _new_SideMenuItem_dataTrigger2.Value = "True";
                _new_SideMenuItem_dataTrigger2.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 1.0 });
                __sideMenuLabel.Triggers.Add(_new_SideMenuItem_dataTrigger2);
                _SideMenuItem_StackLayout.Children.Add(__sideMenuLabel);

                BoxView _selected_SideMenuItem_BoxView = new BoxView();
                _selected_SideMenuItem_BoxView.HeightRequest = 2.0;
                _selected_SideMenuItem_BoxView.BackgroundColor = Color.White;
                // The underline shows only while IsSelected is true, so the selection mark takes
                // no space in unselected rows.
                _selected_SideMenuItem_BoxView.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSelected"));
                _selected_SideMenuItem_BoxView.VerticalOptions = LayoutOptions.StartAndExpand;
                // The 16-unit left inset offsets the underline from the column edge.
                _selected_SideMenuItem_BoxView.Margin = new Thickness(16.0, 0.0, 0.0, 0.0);
                _SideMenuItem_StackLayout.Children.Add(_selected_SideMenuItem_BoxView);

                _item_SideMenuItem.Children.Add(_SideMenuItem_StackLayout);
                _row_SideMenuItem.Children.Add(_item_SideMenuItem);
                _SideMenuItem.Children.Add(_row_SideMenuItem);
                _listViewTemplateCell.View = _SideMenuItem;
                return _listViewTemplateCell;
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
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object applicationValue))
                {
                    return (Style)applicationValue;
                }
                // A missing key fails here when the template is built, not later at render time.
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }
    }
}
