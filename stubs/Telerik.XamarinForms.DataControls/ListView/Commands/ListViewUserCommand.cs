// Stand-in for Telerik UI for Xamarin (RadListView's user commands): a command bound in RadListView's
// Commands. Id Unknown names no list action, so RadListView raises none of these itself.
using System.Windows.Input;
using Xamarin.Forms;

namespace Telerik.XamarinForms.DataControls.ListView.Commands
{
    public enum CommandId
    {
        Unknown
    }

    public class ListViewUserCommand : BindableObject
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ListViewUserCommand), null);

        public CommandId Id { get; set; }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }
    }
}
