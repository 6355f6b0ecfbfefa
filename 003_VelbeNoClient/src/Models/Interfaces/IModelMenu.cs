using System.Collections.Generic;

namespace VelbeNo.Client.Models.Interfaces
{
    /// <summary>
    /// Page menu block interface holding list of menu items
    /// </summary>
    public interface IModelMenu
    {
        /// <summary>
        /// Block title
        /// </summary>
        string Title { get; set; }

        /// <summary>
        /// Menu block id
        /// </summary>
        string Id { get; set; }

        /// <summary>
        /// Block menu entries list 
        /// </summary>
        List<IMenuItem> MenuItems { get; set; }
    }
}
