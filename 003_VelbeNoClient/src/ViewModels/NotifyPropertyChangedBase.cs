/*
 * Base for classes that raise INotifyPropertyChanged events.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace VelbeNo.Client.ViewModels
{
    public class NotifyPropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name when none is given; with no
        /// subscribers the event is skipped.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
