/*
 * Shows a list of menu items and turns taps and a data link into commands and events for the page
 * that hosts it. The items sit in one ObservableCollection, which is handed to either the iOS list
 * or the Android list, chosen at runtime. Setting DataProviderLink to a new non-null value raises
 * LoadData with that link, so subscribers do the actual fetching. Horizontal scrolling updates
 * Position from the scroll offset. Taps from the Telerik list and selections on iOS both go
 * through Execute, which skips a missing command or one whose CanExecute is false.
 */
using System;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using VelbeNo.Client.Models.Interfaces;
using System.Windows.Input;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms.Xaml;

namespace MelmeVex.Views.ContentPages.Controls.ChannelList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChannelList : ContentView
    {
        private ObservableCollection<IMenuItem> channelItems;
        public ObservableCollection<IMenuItem> ChannelItems
        {
            get
            {
                return channelItems;
            }
            set
            {
                channelItems = value;

                OnPropertyChanged(nameof(ChannelItems));

                // Only one platform list gets the collection; the other keeps whatever ItemsSource
                // it had. The test is an exact string match against "iOS".
                if (Device.RuntimePlatform == "iOS")
                {
                    channelListItemsIOS.ItemsSource = value;
                }
                else
                {
                    channelListItemsAndroid.ItemsSource = value;
                }
            }
        }

        private int position;

        public int Position
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
                OnPropertyChanged(nameof(Position));
            }
        }

        public ChannelList()
        {
            InitializeComponent();

            // This goes through the setter so the platform list starts with an empty collection.
            // It has to follow InitializeComponent, because the setter uses the list controls
            // created from the XAML.
            ChannelItems = new ObservableCollection<IMenuItem>();
        }

        protected void OpenVideoScreen(Object sender, EventArgs args)
        {
            // If the args are not ItemTapEventArgs, the item is null and the command still
            // receives null, leaving CanExecute to decide.
            var item = (args as ItemTapEventArgs)?.Item;
            Execute(ItemTappedCommand, item);
        }

        void Items_Scrolled(Object sender, ScrolledEventArgs e)
        {
            // This treats every item as the same width. For example, a content width of 1200 with
            // 4 items gives 300 per page, and a ScrollX of 650 floors to page 2. The division is
            // floating point, so an empty collection does not throw.
            var pageWidth = (sender as ScrollView).ContentSize.Width / ChannelItems.Count;
            var position = (int)Math.Floor(e.ScrollX / pageWidth);

            // Setting Position only when the page index changes means PropertyChanged fires once
            // per page crossed rather than on every scroll event.
            if (Position != position)
            {
                Position = position;
            }
        }

        public static readonly BindableProperty DataProviderLinkProperty =
            BindableProperty.Create(nameof(DataProviderLink), typeof(string), typeof(ChannelList), null, BindingMode.OneWay, null, HandleDataProviderLinkChanged);

        public string DataProviderLink
        {
            get
            {
                return (string)GetValue(DataProviderLinkProperty);
            }
            set
            {
                SetValue(DataProviderLinkProperty, value);
            }
        }

        /// <summary>
        /// Holds the last link that started a load. The comparison below uses object !=, which
        /// compares references, not string contents.
        /// </summary>
        private object DataProviderLinkTemp { get; set; }

        private static void HandleDataProviderLinkChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as ChannelList;

            // A null link is ignored and does not clear the remembered link. So going from link A
            // to null and back to the same A instance does not reload.
            if (newValue == null)
            {
                return;
            }

            if (control.DataProviderLinkTemp != newValue)
            {
                control.DataProviderLinkTemp = newValue;
            }
            else
            {
                return;
            }

            // OnLoadData also drops empty strings, so an empty link is remembered but raises no
            // event.
            control.OnLoadData();
        }

        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(ChannelList), null, BindingMode.OneWay, null, HandleTitleChanged);

        public string Title
        {
            get
            {
                return (string)GetValue(TitleProperty);
            }
            set
            {
                SetValue(TitleProperty, value);
            }
        }

        private static void HandleTitleChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }

        public static readonly BindableProperty IsChannelTitleVisibleProperty =
            BindableProperty.Create(nameof(IsChannelTitleVisible), typeof(bool), typeof(ChannelList), null, BindingMode.OneWay, null, HandleIsChannelTitleVisibleChanged);

        public bool IsChannelTitleVisible
        {
            get
            {
                return (bool)GetValue(IsChannelTitleVisibleProperty);
            }
            set
            {
                SetValue(IsChannelTitleVisibleProperty, value);
            }
        }

        private static void HandleIsChannelTitleVisibleChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }

        public static readonly BindableProperty IsLoadingMoreItemsProperty =
            BindableProperty.Create(nameof(IsLoadingMoreItems), typeof(bool), typeof(ChannelList), null, BindingMode.OneWay, null, HandleIsLoadingMoreItemsChanged);

        public bool IsLoadingMoreItems
        {
            get
            {
                return (bool)GetValue(IsLoadingMoreItemsProperty);
            }
            set
            {
                SetValue(IsLoadingMoreItemsProperty, value);
            }
        }

        private static void HandleIsLoadingMoreItemsChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }

        public static readonly BindableProperty ItemTappedCommandProperty =
            BindableProperty.Create(nameof(ItemTappedCommand), typeof(ICommand), typeof(ChannelList), null, BindingMode.OneWay, null, HandleItemTappedCommand);

        public ICommand ItemTappedCommand
        {
            get
            {
                return (ICommand)GetValue(ItemTappedCommandProperty);
            }
            set
            {
                SetValue(ItemTappedCommandProperty, value);
            }
        }

        private static void HandleItemTappedCommand(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as ChannelList;

            control.ItemTappedCommand = newValue as ICommand;
        }

        /// <summary>
        /// A null command is a no-op. CanExecute is checked with the same parameter before Execute
        /// runs.
        /// </summary>
        public static void Execute(ICommand command, object parameter)
        {
            if (command == null)
            {
                return;
            }

            if (command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }

        public ICommand LoadItemsCommand { get; set; }

        public event EventHandler<string> LoadData;

        /// <summary>
        /// The link itself is passed as the event argument. With no subscribers, nothing happens.
        /// </summary>
        public void OnLoadData()
        {
            if (!string.IsNullOrEmpty(this.DataProviderLink))
            {
                LoadData?.Invoke(this, this.DataProviderLink);
            }
        }

        /// <summary>
        /// Clearing the selection lets the same tile be tapped again. It also raises this handler
        /// once more with a null item, which is ignored.
        /// </summary>
        void channelListItemsIOS_SelectionChanged(System.Object sender, Xamarin.Forms.SelectionChangedEventArgs e)
        {
            // The item is read from the control's SelectedItem rather than from the event args.
            var item = channelListItemsIOS.SelectedItem;
            if (item == null)
                return;
            Execute(ItemTappedCommand, item);
            channelListItemsIOS.SelectedItem = null;
        }
    }
}
