namespace VelbeNo.Client.Shared.Data.Types
{
    /// <summary>
    /// Values are explicit so stored or transmitted numbers keep their meaning; never renumber an
    /// existing member.
    /// </summary>
    public enum ChannelType
    {
        Manual = 0,
        Newest = 1,
        Favorite = 2,
        TopVoted = 3,
        Expiring = 4,
        MostViewed = 5,
        Parents = 6,
        Tags = 7,
        ResumeWatching = 8,

        /// <summary>
        /// Favorites that the end device has marked as Favorite
        /// </summary>
        DeviceFavorites = 9,
        DeviceSeriesFavorites = 10,
        DynamicFilter = 11,
        ChildrenByParent = 12,
        TopParents = 13,
    }
}
