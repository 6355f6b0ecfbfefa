namespace VelbeNo.Client.Models.Interfaces
{
    /// <summary>
    /// Analytics link interface for items
    /// </summary>
    public interface IContentItemAnalytics
    {
        /// <summary>
        /// Analytics link for ContentItem shox
        /// </summary>
        Link AnalyticsItemShow { get; set; }

        /// <summary>
        /// Analytics link for ContentItem close
        /// </summary>
        Link AnalyticsItemClose { get; set; }
    }
}
