using System.Collections.Generic;

namespace VelbeNo.Client.Models.Interfaces
{
    /// <summary>
    /// Inteface with class of IAbstractData items
    /// </summary>
    public interface IContentList
    {
        /// <summary>
        /// List of class IAbstractData items
        /// </summary>
        List<IAbstractData> ContentItems { get; set; }
    }
}
