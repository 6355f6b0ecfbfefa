using System.Collections.Generic;

namespace VelbeNo.Client.Models.Interfaces
{
    /// <summary>
    /// Page menu entry interface
    /// </summary>
    public interface IMenuItem
    {
        /// <summary>
        /// Numeric id, kept apart from the string Id.
        /// </summary>
        int UnId { get; set; }

        string Id { get; set; }

        string Title { get; set; }

        string Subtitle { get; set; }

        string Summary { get; set; }

        string Description { get; set; }

        string Code { get; set; }

        /// <summary>
        /// Link to be loadded
        /// </summary>
        string ThumbnailUrl { get; set; }
        
        /// <summary>
        /// Next level submenu
        /// </summary>
        List<IMenuItem> MenuItems { get; set; }
    }
}
