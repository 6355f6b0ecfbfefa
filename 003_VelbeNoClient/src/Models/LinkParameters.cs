/*
 * Names the query-string keys that BaseLink's typed properties read and write. Each constant's
 * value is the literal key on the wire, so changing one changes every URL and cache key built from
 * it.
 */
namespace VelbeNo.Client.Models
{
    public class LinkParameters
    {
        public const string seperator = "&";
        public const string equal = "=";

        public const string Id = "Id";
        public const string ChannelId = "ChannelId";
        public const string ChannelUnid = "ChannelUnid";
        public const string ChannelName = "ChannelName";
        public const string ChannelDateTime = "ChannelDateTime";
        public const string Style = "Style";
        /// <summary>
        /// PageId, SessionId, PartnerId, AppMode and Filter have no typed property on BaseLink;
        /// when present, their values are read through GetOptionalParameter.
        /// </summary>
        public const string PageId = "PageId";
        public const string SearchString = "SearchString";
        public const string Status = "Status";
        public const string DataSource = "DataSource";
        public const string Nation = "Nation";
        public const string Resolution = "Resolution";
        public const string VideoSupport = "VideoSupport";
        public const string OptStr1 = "OptStr1";
        public const string OptStr2 = "OptStr2";
        /// <summary>
        /// DeviceId and DeviceModel are the two keys BaseLink.ToQueryString skips by literal name,
        /// so renaming either constant here would not change that filter.
        /// </summary>
        public const string DeviceId = "DeviceId";
        public const string PlayerId = "PlayerId";
        public const string SessionId = "SessionId";
        public const string PartnerId = "PartnerId";
        public const string DeviceModel = "DeviceModel";
        public const string AppMode = "AppMode";
        public const string Filter = "Filter";
        public const string ExternalId = "ExternalId";
        public const string AdId = "AdId";

        public const string PageSetIndex = "PageSetIndex";
        public const string PageSetSize = "PageSetSize";
        public const string PageSize = "PageSize";
        public const string Limit = "Limit";
        public const string Offset = "Offset";

        /// <summary>
        /// Analytics keys use a shorter "Ana" prefix on the wire, so the property
        /// AnalyticsDefaultLength travels as "AnaDefLength".
        /// </summary>
        public const string AnalyticsEvent = "AnaEvent";
        public const string AnalyticsTitle = "AnaTitle";
        public const string AnalyticsPlaytime = "AnaPlaytime";
        public const string AnalyticsLength = "AnaLength";
        public const string AnalyticsDefaultLength = "AnaDefLength";
        public const string AnalyticsFirstAppStart = "AnaFirstAppStart";

        public const string NoTracking = "NoTracking";
        public const string CSRef = "CSRef";
        public const string TestMode = "TestMode";
        public const string ClientVersion = "ClientVersion";
    }
}
