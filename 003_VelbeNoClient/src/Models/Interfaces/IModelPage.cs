using System.Collections.Generic;

namespace VelbeNo.Client.Models.Interfaces
{
    /// <summary>
    /// Application page interface
    /// </summary>
    public interface IModelPage
    {
        /// <summary>
        /// Local page identification number
        /// </summary>
        int PageId { get; set; }

        /// <summary>
        /// Native view position identifier, like "NavigationHome"
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Page title
        /// </summary>
        string Title { get; set; }

        /// <summary>
        /// List of page menu block interfaces
        /// </summary>
        List<IModelMenu> Menus { get; set; }

        /// <summary>
        /// Default data provider to be loaded on LoadDataCommand
        /// </summary>
        Link DefaultDataProvider { get; set; }

        /// <summary>
        /// Background link to be loaded
        /// </summary>
        string Background { get; set; }
    }
}
