// Stand-in for Telerik UI for Xamarin (RadEntry): a Xamarin.Forms Entry. WatermarkText is shown as the
// Entry's Placeholder; on Completed (the return key) the Text is handed to CompletedCommand.
using System.Windows.Input;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Input
{
    public class RadEntry : Entry
    {
        public static readonly BindableProperty WatermarkTextProperty =
            BindableProperty.Create(nameof(WatermarkText), typeof(string), typeof(RadEntry), null,
                propertyChanged: (b, o, n) => ((RadEntry)b).Placeholder = (string)n);

        /// <summary>
        /// Padding is only stored and the Entry takes no inner spacing from it, unlike Telerik's
        /// RadEntry, which insets its text by it.
        /// </summary>
        public static readonly BindableProperty PaddingProperty =
            BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(RadEntry), default(Thickness));

        public static readonly BindableProperty BorderStyleProperty =
            BindableProperty.Create(nameof(BorderStyle), typeof(BorderStyle), typeof(RadEntry), null);

        public static readonly BindableProperty CompletedCommandProperty =
            BindableProperty.Create(nameof(CompletedCommand), typeof(ICommand), typeof(RadEntry), null);

        public RadEntry()
        {
            Completed += (sender, e) =>
            {
                var command = CompletedCommand;
                if (command != null && command.CanExecute(Text))
                {
                    command.Execute(Text);
                }
            };
        }

        public string WatermarkText
        {
            get => (string)GetValue(WatermarkTextProperty);
            set => SetValue(WatermarkTextProperty, value);
        }

        public Thickness Padding
        {
            get => (Thickness)GetValue(PaddingProperty);
            set => SetValue(PaddingProperty, value);
        }

        public BorderStyle BorderStyle
        {
            get => (BorderStyle)GetValue(BorderStyleProperty);
            set => SetValue(BorderStyleProperty, value);
        }

        public ICommand CompletedCommand
        {
            get => (ICommand)GetValue(CompletedCommandProperty);
            set => SetValue(CompletedCommandProperty, value);
        }
    }
}
