/*
 * A Xamarin.Forms layout that shows a list of hero items in a swipeable collection view, with an
 * indicator underneath. It keeps the centred item's index in Position and passes it on to the
 * indicator. Scroll events from either the collection view or a Telerik slide view update that
 * index. A tap on an item runs the bound ItemTappedCommand with the tapped item. Bindable
 * properties carry the item collection, the command and countdown values. Each new non-null item
 * collection is also copied into a static list that all instances share.
 */
using SymeNix.AppServices.Models;
using VelbeNo.Client.Models.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Telerik.XamarinForms.Primitives.SlideView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelmeVex.Views.ContentPages.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HeroStageList : StackLayout
    {
        public HeroStageList()
        {
            InitializeComponent();
            // This must come after InitializeComponent, which creates collectionView from the
            // XAML.
            collectionView.ItemTemplate = new DataTemplate(CreateHeroStageItem);

            // The value changes from the default empty sequence to a new collection, so
            // HandleHeroStageItemsChanged runs. The view then starts bound to this empty
            // collection, and TempHeroStageItems becomes an empty list.
            HeroStageItems = new ObservableCollection<IMenuItem>();
        }

        /// <summary>
        /// This field backs Position. Only the Position setter writes it, so the indicator stays in
        /// step with it.
        /// </summary>
        int position;

        /// <summary>
        /// The position parameter hides the field of the same name. A value of 0 lays the indicator
        /// out at index 0. Any other value is not used; the current Position is used instead.
        /// </summary>
        public void SetHeroStageSize(double width, double height, int position)
        {
            collectionView.HeightRequest = height;
            collectionView.WidthRequest = width;
            if (position == 0)
                heroIndicator.ResetLayout(width, position);
            else
                heroIndicator.ResetLayout(width, Position);

        }
        private void HeroItemSelected(object sender, System.EventArgs e)
        {
            // The cast to TappedEventArgs throws for any other event type. If Parameter is not a
            // CustomVideoMenuItem, tappedItem is null and the command receives null.
            var tappedItem = ((TappedEventArgs)e).Parameter as CustomVideoMenuItem;

            Execute(ItemTappedCommand, tappedItem);
        }
        /// <summary>
        /// For the collection view, CenterItemIndex is the item now in the middle, such as 2 after
        /// swiping from the first item to the third. Only a real change goes through the Position
        /// setter.
        /// </summary>
        private void GoToNextSlide(object sender, ItemsViewScrolledEventArgs e)
        {
            if (Position != e.CenterItemIndex)
            {
                Position = e.CenterItemIndex;
            }
        }
        /// <summary>
        /// Does the same job as GoToNextSlide, but for the Telerik slide view, reading the index
        /// from the presenter that sent the event.
        /// </summary>
        private void GoToNextSlideTelerik(object sender, SlideViewSlidedToIndexEventArgs e)
        {

            var presenter = sender as Telerik.XamarinForms.Primitives.RadSlideViewPresenter;
            // A SelectedIndex of -1 means no slide is selected, so it must not overwrite Position.
            if (presenter.SelectedIndex != -1 && Position != presenter.SelectedIndex)
            {
                Position = presenter.SelectedIndex;
            }

        }

        public IEnumerable HeroStageItems
        {
            get => (IEnumerable)GetValue(HeroStageItemsProperty);
            set => SetValue(HeroStageItemsProperty, value);
        }

        /// <summary>Bindable property </summary>
        public static readonly BindableProperty HeroStageItemsProperty =
            BindableProperty.Create(nameof(HeroStageItems), typeof(IEnumerable), typeof(HeroStageList), Enumerable.Empty<object>(), BindingMode.TwoWay, propertyChanged: HandleHeroStageItemsChanged);

        private static void HandleHeroStageItemsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var itemsLayout = bindable as HeroStageList;
            // Binding HeroStageItems to null (before the data loads) leaves the slide view as it is.
            var items = ((IEnumerable)newValue)?.Cast<object>().ToList();

            if (items != null)
            {

                // The list is static, so every HeroStageList writes to the same list, and the last
                // non-null collection set on any instance wins.
                TempHeroStageItems = items;

                // The collection itself, not the copy, so items added later show and an empty
                // collection empties the slide view.
                itemsLayout.collectionView.ItemsSource = (IEnumerable)newValue;
            }
        }

        public int Position
        {
            get => position;
            // The equality check stops repeated PropertyChanged events and indicator updates while
            // scroll events keep sending the same index.
            set
            {
                if (value != position)
                {
                    position = value;
                    OnPropertyChanged("Position");

                    // The indicator is updated after the notification. Both happen only when the
                    // value really changes.
                    heroIndicator.Position = value;
                }
            }

        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>Bindable property </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(HeroStageList), Enumerable.Empty<object>(), BindingMode.TwoWay, propertyChanged: HandleItemsSourceChanged);

        private static void HandleItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }

        public int CounterDays
        {
            get => (int)GetValue(CounterDaysProperty);
            set => SetValue(CounterDaysProperty, value);
        }

        /// <summary>Bindable property CounterDaysProperty</summary>
        public static readonly BindableProperty CounterDaysProperty =
            BindableProperty.Create(nameof(CounterDays), typeof(int), typeof(HeroStageList), null, BindingMode.TwoWay, propertyChanged: CounterDaysChanged);

        private static void CounterDaysChanged(BindableObject bindable, object oldValue, object newValue)
        {

        }

        public int CounterHours
        {
            get => (int)GetValue(CounterHoursProperty);
            set => SetValue(CounterHoursProperty, value);
        }

        /// <summary>Bindable property CounterHoursProperty</summary>
        public static readonly BindableProperty CounterHoursProperty =
            BindableProperty.Create(nameof(CounterHours), typeof(int), typeof(HeroStageList), null, BindingMode.TwoWay, propertyChanged: CounterHoursChanged);

        private static void CounterHoursChanged(BindableObject bindable, object oldValue, object newValue)
        {

        }

        public int CounterMinutes
        {
            get => (int)GetValue(CounterMinutesProperty);
            set => SetValue(CounterMinutesProperty, value);
        }

        /// <summary>Bindable property CounterMinutesProperty</summary>
        public static readonly BindableProperty CounterMinutesProperty =
            BindableProperty.Create(nameof(CounterMinutes), typeof(int), typeof(HeroStageList), null, BindingMode.TwoWay, propertyChanged: CounterMinutesChanged);

        private static void CounterMinutesChanged(BindableObject bindable, object oldValue, object newValue)
        {

        }

        public int CounterSeconds
        {
            get => (int)GetValue(CounterSecondsProperty);
            set => SetValue(CounterSecondsProperty, value);
        }

        /// <summary>Bindable property CounterSecondsProperty</summary>
        public static readonly BindableProperty CounterSecondsProperty =
            BindableProperty.Create(nameof(CounterSeconds), typeof(int), typeof(HeroStageList), null, BindingMode.TwoWay, propertyChanged: CounterSecondsChanged);

        private static void CounterSecondsChanged(BindableObject bindable, object oldValue, object newValue)
        {

        }

        public int Code
        {
            get => (int)GetValue(CodeProperty);
            set => SetValue(CodeProperty, value);
        }

        /// <summary>Bindable property CodeProperty</summary>
        public static readonly BindableProperty CodeProperty =
            BindableProperty.Create(nameof(Code), typeof(int), typeof(HeroStageList), null, BindingMode.TwoWay, propertyChanged: CodeChanged);

        private static void CodeChanged(BindableObject bindable, object oldValue, object newValue)
        {

        }

        public bool ShowCountdown
        {
            get => (bool)GetValue(ShowCountdownProperty);
            set => SetValue(ShowCountdownProperty, value);
        }

        /// <summary>Bindable property ShowCountdownProperty</summary>
        public static readonly BindableProperty ShowCountdownProperty =
            BindableProperty.Create(nameof(ShowCountdown), typeof(bool), typeof(HeroStageList), null, BindingMode.TwoWay, propertyChanged: ShowCountdownChanged);

        private static void ShowCountdownChanged(BindableObject bindable, object oldValue, object newValue)
        {

        }

        public System.Windows.Input.ICommand ItemTappedCommand
        {
            get => (System.Windows.Input.ICommand)GetValue(ItemTappedCommandProperty);
            set => SetValue(ItemTappedCommandProperty, value);
        }
        public static List<object> TempHeroStageItems { get; private set; }

        /// <summary>Bindable property </summary>
        public static readonly BindableProperty ItemTappedCommandProperty =
            BindableProperty.Create(nameof(ItemTappedCommand), typeof(System.Windows.Input.ICommand), typeof(HeroStageList), null, BindingMode.TwoWay, propertyChanged: HandleItemTappedCommand);

        /// <summary>
        /// The value written back is the one the property already holds. BindableObject raises a
        /// change only when the value differs, so this does not run the handler again.
        /// </summary>
        private static void HandleItemTappedCommand(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as HeroStageList).ItemTappedCommand = (System.Windows.Input.ICommand)newValue;
        }

        /// <summary>
        /// Any ICommand can be run this way, and a missing command is allowed. A null command does
        /// nothing, and a command that refuses the parameter through CanExecute is not run.
        /// </summary>
        public static void Execute(System.Windows.Input.ICommand command, object parameter)
        {
            if (command == null)
                return;

            if (command.CanExecute(parameter))
                command.Execute(parameter);
        }
    }
}
