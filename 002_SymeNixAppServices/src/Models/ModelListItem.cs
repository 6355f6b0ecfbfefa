/*
 * Holds a link string and a title, plus a selection flag that raises change notifications.
 */
using VelbeNo.Client.ViewModels;

namespace SymeNix.AppServices.Models
{
    public class ModelListItem : NotifyPropertyChangedBase
	{
		public string DataProviderLink { get; set; }

		public string ModelTitle { get; set; }

		private bool isSelected;

		public bool IsSelected
		{
			get => isSelected;
			set
			{
				isSelected = value;
				// Fires on every assignment, even when the value is unchanged.
				OnPropertyChanged();
			}
		}

	}

}
