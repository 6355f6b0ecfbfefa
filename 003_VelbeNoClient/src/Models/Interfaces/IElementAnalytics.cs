namespace VelbeNo.Client.Models.Interfaces
{
    /// <summary>
    /// Analytics link interface for elements
    /// </summary>
    public interface IElementAnalytics
    {
        /// <summary>
        /// Analytics link for Element shox
        /// </summary>
        Link AnalyticsItemShow { get; set; }

        /// <summary>
        /// Analytics link for Element close
        /// </summary>
        Link AnalyticsItemClick { get; set; }
    }
}
