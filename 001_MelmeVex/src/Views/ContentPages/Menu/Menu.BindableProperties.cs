/*
 * Declares the bindable properties of a Grid-based menu and builds the item template used for its
 * top menu entries. Each property is registered with its own change handler, so setting a value,
 * directly or through a binding, runs that handler whenever the value changes. The template lays
 * out one entry as an uppercase white title over a thin underline. Both the title's opacity and
 * the underline's visibility follow the item's IsSelected value, so the selected entry stands out
 * without any code beyond these bindings.
 */
using Xamarin.Forms;
namespace MelmeVex.Views.ContentPages.Menu {
    
    
    public partial class Menu : global::Xamarin.Forms.Grid {
        
        public static readonly global::Xamarin.Forms.BindableProperty NavigationButtonProperty = global::Xamarin.Forms.BindableProperty.Create("NavigationButton", typeof(global::MelmeVex.Views.ContentPages.Menu.Menu.NavigationButtonEnum), typeof(Menu), propertyChanged: HandleNavigationButtonChanged);

        /// <summary>
        /// TopMenuItem and SideMenuItem share the same model type but are separate properties with
        /// separate handlers, so setting one does not affect the other.
        /// </summary>
        public static readonly global::Xamarin.Forms.BindableProperty TopMenuItemProperty = global::Xamarin.Forms.BindableProperty.Create("TopMenuItem", typeof(global::VelbeNo.Client.Models.ModelMenu), typeof(Menu), propertyChanged: HandleTopMenuItemChanged);

        public static readonly global::Xamarin.Forms.BindableProperty TitleProperty = global::Xamarin.Forms.BindableProperty.Create("Title", typeof(string), typeof(Menu), propertyChanged: HandleTitleChanged);

        public static readonly global::Xamarin.Forms.BindableProperty SideMenuItemProperty = global::Xamarin.Forms.BindableProperty.Create("SideMenuItem", typeof(global::VelbeNo.Client.Models.ModelMenu), typeof(Menu), propertyChanged: HandleSideMenuItemChanged);

        public static readonly global::Xamarin.Forms.BindableProperty SideMenuIsVisibleProperty =
            global::Xamarin.Forms.BindableProperty.Create ("SideMenuIsVisible", typeof(global::System.Boolean), typeof(Menu),
            propertyChanged: HandleSideMenuIsVisibleChanged);
        
        /// <summary>
        /// Creates a new cell definition on each call; each cell's binding context is its list
        /// item, so the "Title" and "IsSelected" paths below resolve against that item.
        /// </summary>
        private global::Telerik.XamarinForms.DataControls.ListView.ListViewTemplateCell LoadTopMenuItemTemplate() {
            var itemLayout = new global::Xamarin.Forms.StackLayout {
                // Padding is on the right only, which spaces adjacent entries apart; zero Spacing
                // keeps the underline tight against the title.
                Padding = new global::Xamarin.Forms.Thickness(0, 0, 30, 0),
                Spacing = 0,
                VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand,
            };

            var titleLabel = new global::Xamarin.Forms.Label {
                TextColor = global::Xamarin.Forms.Color.White,
                FontFamily = "ValviviaTypeVariable",
                FontSize = 14,
                Padding = new global::Xamarin.Forms.Thickness(0, 0, 0, 2.5),
                TextTransform = global::Xamarin.Forms.TextTransform.Uppercase,
            };
            titleLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, "Title");

            // Only Android gets an explicit 0.58 line-height value; other platforms are given no
            // entry here.
            var lineHeight = new global::Xamarin.Forms.OnPlatform<double>();
            lineHeight.Platforms.Add(new global::Xamarin.Forms.On {
                Platform = new global::System.Collections.Generic.List<string> { "Android" },
                Value = 0.58,
            });
            titleLabel.LineHeight = lineHeight;

            // Two opposite triggers cover both boolean states, so the title is dimmed to 0.8 when
            // IsSelected is false and restored to full opacity 1.0 when it is true.
            var unselectedTrigger = new global::Xamarin.Forms.DataTrigger(typeof(global::Xamarin.Forms.Label)) {
                Binding = new global::Xamarin.Forms.Binding("IsSelected"),
                Value = false,
            };
            unselectedTrigger.Setters.Add(new global::Xamarin.Forms.Setter {
                Property = global::Xamarin.Forms.VisualElement.OpacityProperty,
                Value = 0.8,
            });
            titleLabel.Triggers.Add(unselectedTrigger);

            var selectedTrigger = new global::Xamarin.Forms.DataTrigger(typeof(global::Xamarin.Forms.Label)) {
                Binding = new global::Xamarin.Forms.Binding("IsSelected"),
                Value = true,
            };
            selectedTrigger.Setters.Add(new global::Xamarin.Forms.Setter {
                Property = global::Xamarin.Forms.VisualElement.OpacityProperty,
                Value = 1.0,
            });
            titleLabel.Triggers.Add(selectedTrigger);

            itemLayout.Children.Add(titleLabel);

            // A 2-unit white line, shown only while IsSelected is true, acts as the selection
            // marker below the title's 2.5 bottom padding.
            var selectionLine = new global::Xamarin.Forms.BoxView {
                HeightRequest = 2,
                BackgroundColor = global::Xamarin.Forms.Color.White,
            };
            selectionLine.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, "IsSelected");

            itemLayout.Children.Add(selectionLine);

            return new global::Telerik.XamarinForms.DataControls.ListView.ListViewTemplateCell {
                View = itemLayout,
            };
        }
    }
}
