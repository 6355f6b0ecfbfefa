/*
 * Builds in code the list cell template for language entries in the tablet side menu: a label
 * showing an item's Title above a thin white underline. Data triggers and a binding on the item's
 * IsSelected value set the label's opacity and margin and the underline's visibility, so selection
 * alone drives how an entry looks. FindStaticResource fetches the label style by key, searching
 * this element, its ancestors and then the application resources.
 */
using System;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace MelmeVex.Views.ContentPages.Menu
{
    public partial class Menu : Grid
    {
        private object LoadTabletLanguageMenuItemTemplate()
        {
            // Each call creates a fresh cell with its own name scope, so the label name registered
            // below stays local to that cell.
            var cell = new ListViewTemplateCell();
            var nameScope = new NameScope();
            NameScope.SetNameScope(cell, nameScope);

            var stackLayout = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(0, 0, 0, 0)
            };

            var label = new Label();
            ((INameScope)nameScope).RegisterName("_labelSideMenu", label);
            // StyleId takes the registered name only when none was already set.
            if (label.StyleId == null)
            {
                label.StyleId = "_labelSideMenu";
            }
            label.SetBinding(Label.TextProperty, new Binding("Title"));
            // Throws InvalidOperationException if no resource dictionary up the tree or in the
            // application has this key.
            label.Style = (Style)FindStaticResource("sideMenuLabelStyle");
            label.Margin = new Thickness(0, 0, 0, 0);
            label.VerticalOptions = LayoutOptions.CenterAndExpand;

            // Unselected items are dimmed to 0.8 opacity; the next trigger restores full opacity
            // when IsSelected is true.
            var notSelectedTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("IsSelected"),
                Value = "False"
            };
            notSelectedTrigger.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.8 });
            label.Triggers.Add(notSelectedTrigger);

            var selectedTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("IsSelected"),
                Value = "True"
            };
            selectedTrigger.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 1.0 });
            label.Triggers.Add(selectedTrigger);

            // A second trigger on the same condition adds an 8-unit top margin when selected,
            // while the underline below keeps a -8 top margin that pulls it up toward the label.
            var selectedMarginTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("IsSelected"),
                Value = "True"
            };
            selectedMarginTrigger.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 8, 0, 0) });
            label.Triggers.Add(selectedMarginTrigger);

            stackLayout.Children.Add(label);

            var underline = new BoxView
            {
                HeightRequest = 2,
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, -8, 0, 0)
            };
            // The underline shows only while IsSelected is true, so unselected rows have no line.
            underline.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSelected"));
            stackLayout.Children.Add(underline);

            cell.View = stackLayout;
            return cell;
        }

        private object FindStaticResource(string key)
        {
            // The nearest definition wins: the walk starts at this Menu and climbs Parent links,
            // so a key defined lower in the tree shadows one defined higher up or in the
            // application.
            for (Element element = this; element != null; element = element.Parent)
            {
                if (element is VisualElement visualElement
                    && visualElement.Resources != null
                    && visualElement.Resources.TryGetValue(key, out object value))
                {
                    return value;
                }
            }

            if (Application.Current != null
                && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out object appValue))
            {
                return appValue;
            }

            throw new InvalidOperationException($"StaticResource not found for key {key}");
        }
    }
}
