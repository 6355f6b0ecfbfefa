using System.ComponentModel;

namespace VelbeNo.Client.Models.Interfaces
{
    /// <summary>
    /// Interface for flagging data object as favorite
    /// </summary>
    public interface IFavorite : INotifyPropertyChanged
    {
        /// <summary>
        /// Isfavorite flag
        /// </summary>
        bool IsFavorite { get; set; }

        /// <summary>
        /// Data Id
        /// </summary>
        string FavoriteId { get; set; }
    }
}
