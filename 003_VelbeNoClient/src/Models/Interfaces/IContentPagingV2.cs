using System.Collections.Generic;

namespace VelbeNo.Client.Models.Interfaces
{
    /// <summary>
    /// Paging indormation holder interface
    /// </summary>
    public interface IContentPagingV2 
    {
        /// <summary>
        /// Loaded content items
        /// </summary>
        List<IAbstractData> ContentItems { get; set; }

        /// <summary>
        /// Items limit count
        /// </summary>
        int Limit { get; set; }

        /// <summary>
        /// Items offset
        /// </summary>
        int Offset { get; set; }

        /// <summary>
        /// Current page of constructed pager
        /// </summary>
        int CurrentPage { get; set; }

        /// <summary>
        /// Maximum pages of constructed pager
        /// </summary>
        int TotalPages { get; set; }
    }
}
