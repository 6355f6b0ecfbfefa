// Stand-in for the content server (Mobile_V6 API): the content read from Data/*.json and the answers built from it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;
using Newtonsoft.Json.Linq;

namespace ContentServer
{
    /// <summary>
    /// The app, client and country segments of a request; links built here carry the requester's own.
    /// </summary>
    public class RequestContext
    {
        public string AppName { get; set; }
        public string ClientType { get; set; }
        public string CountryCode { get; set; }
    }

    /// <summary>
    /// Content of the data files. An object may hold a country key (e.g. "DE-DE") whose properties
    /// replace its own for requests with that country segment. A home page entry { "HeroStage": id }
    /// stands for the hero stage built from channel id.
    /// </summary>
    public class Catalog
    {
        static readonly Regex CountryKey = new Regex("^[A-Za-z]{2}-[A-Za-z]{2}$");

        readonly Dictionary<string, JObject> pages = new Dictionary<string, JObject>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, JObject> videos = new Dictionary<string, JObject>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, JObject> channels = new Dictionary<string, JObject>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, JObject> articles = new Dictionary<string, JObject>(StringComparer.OrdinalIgnoreCase);
        readonly JObject appStart;
        readonly JArray locations;
        readonly DateTimeOffset eventStart;

        public Catalog(string dataFolder, DateTimeOffset eventStart)
        {
            this.eventStart = eventStart;
            foreach (var file in Directory.GetFiles(dataFolder, "home-*.json").Append(Path.Combine(dataFolder, "pages.json")))
            {
                foreach (var page in Read(file).Properties())
                    pages[page.Name] = (JObject)page.Value;
            }
            foreach (JObject video in Read<JArray>(dataFolder, "videos.json"))
                videos[(string)video["Id"]] = video;
            foreach (JObject channel in Read<JArray>(dataFolder, "channels.json"))
                channels[(string)channel["Id"]] = channel;
            foreach (var article in Read(Path.Combine(dataFolder, "articles.json")).Properties())
                articles[article.Name] = (JObject)article.Value;
            appStart = Read(Path.Combine(dataFolder, "appstart.json"));
            locations = Read<JArray>(dataFolder, "locations.json");
        }

        public bool IsLive => DateTimeOffset.UtcNow >= eventStart;

        /// <summary>
        /// The location of the first table entry whose "Network" (address/prefix length) holds the
        /// address, without that key; an empty location, with no country, when no entry holds it.
        /// </summary>
        public JObject Location(IPAddress address)
        {
            byte[] bytes = address.GetAddressBytes();
            foreach (JObject entry in locations)
            {
                string[] network = ((string)entry["Network"]).Split('/');
                byte[] prefix = IPAddress.Parse(network[0]).GetAddressBytes();
                if (prefix.Length == bytes.Length && Enumerable.Range(0, int.Parse(network[1])).All(bit => ((prefix[bit / 8] ^ bytes[bit / 8]) & (0x80 >> bit % 8)) == 0))
                {
                    var location = (JObject)entry.DeepClone();
                    location.Remove("Network");
                    return location;
                }
            }
            return new JObject();
        }

        static JObject Read(string file) => JObject.Parse(File.ReadAllText(file));

        static T Read<T>(string folder, string name) where T : JToken => (T)JToken.Parse(File.ReadAllText(Path.Combine(folder, name)));

        /// <summary>
        /// A copy of raw with the request country's values put in and all country keys removed.
        /// </summary>
        static JObject Localize(JObject raw, RequestContext rc)
        {
            var copy = (JObject)raw.DeepClone();
            foreach (var o in copy.DescendantsAndSelf().OfType<JObject>().ToList())
            {
                var keys = o.Properties().Where(p => CountryKey.IsMatch(p.Name)).ToList();
                var local = keys.FirstOrDefault(p => string.Equals(p.Name, rc.CountryCode, StringComparison.OrdinalIgnoreCase))?.Value as JObject;
                keys.ForEach(p => p.Remove());
                if (local != null)
                {
                    foreach (var p in local.Properties())
                        o[p.Name] = p.Value.DeepClone();
                }
            }
            return copy;
        }

        static JObject Find(Dictionary<string, JObject> items, string key, RequestContext rc)
        {
            return key != null && items.TryGetValue(key, out var raw) ? Localize(raw, rc) : null;
        }

        JObject Video(string id, RequestContext rc) => Find(videos, id, rc);

        JObject ChannelOf(JObject video, RequestContext rc) => Find(channels, (string)video["Channel"], rc);

        static JObject View(string name) => new JObject { ["Name"] = name };

        static JObject Link(RequestContext rc, string controller, string action, string key, string value)
        {
            var link = new JObject
            {
                ["Url"] = string.Format("/Api/{0}/{1}/{2}/{3}/{4}/?{5}={6}", rc.AppName, rc.ClientType, rc.CountryCode, controller, action, key, HttpUtility.UrlEncode(value))
            };
            link[key] = value;
            return link;
        }

        static JObject OpenPage(string screen, JObject link)
        {
            return new JObject { ["Name"] = "OpenPage", ["Screen"] = screen, ["UseDataprovider"] = true, ["DataProviderLink"] = link };
        }

        static TimeSpan Duration(JObject video) => TimeSpan.Parse((string)video["Duration"] ?? "00:00:00", CultureInfo.InvariantCulture);

        /// <summary>
        /// "3:25" below an hour, "1:00:00" from an hour on.
        /// </summary>
        static string DurationText(JObject video)
        {
            var d = Duration(video);
            return d.TotalHours >= 1 ? d.ToString(@"h\:mm\:ss", CultureInfo.InvariantCulture) : d.ToString(@"m\:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A video as menu item (CustomVideoMenuItem): channel, favourite and search tiles, hero video slides.
        /// </summary>
        JObject Tile(JObject video, string view, RequestContext rc)
        {
            var id = (string)video["Id"];
            return new JObject
            {
                ["ClassName"] = "CustomVideoMenuItem",
                ["UnId"] = video["UnId"],
                ["Id"] = id,
                ["ChannelUnid"] = (string)ChannelOf(video, rc)?["UnId"],
                ["Title"] = video["Title"],
                ["Subtitle"] = video["Subtitle"],
                ["Subtitle2"] = video["PubDate"],
                ["Description"] = view == "HeroVideoItem" ? video["Description"] : null,
                ["DurationText"] = DurationText(video),
                ["ThumbnailUrl"] = video["ThumbnailUrl"],
                ["View"] = View(view),
                ["Command"] = OpenPage("VideoPage", Link(rc, "Video", "VideoPage", "Id", id))
            };
        }

        /// <summary>
        /// The command that opens the live page of an event video.
        /// </summary>
        static JObject LiveCommand(JObject video, RequestContext rc)
        {
            return OpenPage("LivestreamPage", Link(rc, "Video", "LivePage", "Id", (string)video["Id"]));
        }

        JObject EventVideo(string code, RequestContext rc)
        {
            var raw = videos.Values.FirstOrDefault(v => code != null && (string)v["Code"] == code);
            return raw == null ? null : Localize(raw, rc);
        }

        /// <summary>
        /// Page/OpenPage?ChannelId=name.
        /// </summary>
        public JObject Page(string name, RequestContext rc)
        {
            var page = Find(pages, name, rc);
            if (page == null)
                return null;
            foreach (var list in page.Descendants().OfType<JArray>().ToList())
            {
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    if (!(list[i] is JObject entry) || entry["HeroStage"] == null)
                        continue;
                    var hero = HeroStage((string)entry["HeroStage"], rc);
                    if (hero == null)
                    {
                        list.RemoveAt(i);
                        continue;
                    }
                    hero.AddFirst(new JProperty("ClassName", "CustomVideoMenuItem"));
                    list[i] = hero;
                }
            }
            return page;
        }

        /// <summary>
        /// Video/HeroStage?ChannelId=id: the event slide first (the hero stage counts down on its first
        /// slide), which opens the live page only once the event has begun, then a slide per channel video.
        /// </summary>
        public JObject HeroStage(string channelId, RequestContext rc)
        {
            var channel = Find(channels, channelId, rc);
            if (channel == null)
                return null;
            var slides = new JArray(Videos(channel, rc).Select(v => Tile(v, "HeroVideoItem", rc)));
            var live = EventVideo((string)channel["Event"], rc);
            if (live != null)
            {
                slides.Insert(0, new JObject
                {
                    ["ClassName"] = "CustomVideoMenuItem",
                    ["UnId"] = live["UnId"],
                    ["Id"] = live["Id"],
                    ["Code"] = live["Code"],
                    ["Title"] = live["Title"],
                    ["Subtitle"] = live["Subtitle"],
                    ["Description"] = live["Description"],
                    ["ThumbnailUrl"] = live["ThumbnailUrl"],
                    ["View"] = View("EventItem"),
                    ["Command"] = IsLive ? LiveCommand(live, rc) : null
                });
            }
            return new JObject
            {
                ["UnId"] = channel["UnId"],
                ["Id"] = channel["Id"],
                ["Title"] = channel["Title"],
                ["View"] = View("HeroStage"),
                ["MenuItems"] = slides
            };
        }

        IEnumerable<JObject> Videos(JObject channel, RequestContext rc)
        {
            return (channel["Videos"] ?? new JArray()).Select(id => Video((string)id, rc)).Where(v => v != null);
        }

        static JObject Menu(string code, string title, IEnumerable<JObject> tiles)
        {
            return new JObject { ["Code"] = code, ["Id"] = code, ["Title"] = title, ["View"] = View("ChannelList"), ["MenuItems"] = new JArray(tiles) };
        }

        /// <summary>
        /// Video/Channel?ChannelId=id.
        /// </summary>
        public JObject Channel(string channelId, RequestContext rc)
        {
            var channel = Find(channels, channelId, rc);
            if (channel == null)
                return null;
            return Menu((string)channel["Id"], (string)channel["Title"], Videos(channel, rc).Select(v => Tile(v, "VideoItem", rc)));
        }

        /// <summary>
        /// Video/Favorites: the known ones of the posted ids, in their order; NoData when none is known.
        /// </summary>
        public JObject Favorites(IEnumerable<string> videoIds, RequestContext rc)
        {
            var tiles = videoIds.Select(id => Video(id, rc)).Where(v => v != null).Select(v => Tile(v, "VideoItem", rc)).ToList();
            if (tiles.Count == 0)
                return null;
            tiles.ForEach(t => t["IsFavorite"] = true);
            return Menu("favorites", (string)Find(pages, "Favorites", rc)?["Title"], tiles);
        }

        /// <summary>
        /// Video/Search: every video whose title, subtitle or description (in the request's language)
        /// contains the keyword, ignoring case.
        /// </summary>
        public JObject Search(string keyword, RequestContext rc)
        {
            keyword = keyword?.Trim();
            var compare = CultureInfo.InvariantCulture.CompareInfo;
            var found = string.IsNullOrEmpty(keyword) ? Enumerable.Empty<JObject>() : videos.Keys.Select(id => Video(id, rc))
                .Where(v => new[] { "Title", "Subtitle", "Description" }.Any(f => compare.IndexOf((string)v[f] ?? "", keyword, CompareOptions.IgnoreCase) >= 0));
            return Menu("search", (string)Find(pages, "Search", rc)?["Title"], found.Select(v => Tile(v, "VideoItem", rc)));
        }

        /// <summary>
        /// Video/VideoPage?Id=id, or for an event video Video/LivePage?Id=id: the page whose data
        /// provider is the video's details.
        /// </summary>
        public JObject VideoPage(string id, bool livePage, RequestContext rc)
        {
            var video = Video(id, rc);
            if (video == null || livePage && video["Code"] == null)
                return null;
            return new JObject
            {
                ["PageId"] = livePage ? 8 : 7,
                ["Name"] = livePage ? "LivestreamPage" : "VideoPage",
                ["Title"] = ChannelOf(video, rc)?["Title"],
                ["View"] = View(livePage ? "LivestreamPage" : "VideoPage"),
                ["Menus"] = new JArray(),
                ["DefaultDataProvider"] = Link(rc, "Video", "VideoDetails", "Id", (string)video["Id"])
            };
        }

        JObject ContentItem(JObject video, RequestContext rc, bool withRelated)
        {
            var channel = ChannelOf(video, rc);
            return new JObject
            {
                ["ClassName"] = "CustomVideoContentItem",
                ["VideoId"] = video["Id"],
                ["Code"] = video["Code"],
                ["Title"] = video["Title"],
                ["Subtitle"] = video["Subtitle"],
                ["Subtitle2"] = video["PubDate"],
                ["Description"] = video["Description"],
                ["ThumbnailUrl"] = video["ThumbnailUrl"],
                ["MediaUrl"] = video["MediaUrl"],
                ["EncodingType"] = video["EncodingType"] ?? "VideoAdaptiveStreaming",
                ["VideoKind"] = video["VideoKind"],
                ["Duration"] = Duration(video).ToString(@"hh\:mm\:ss", CultureInfo.InvariantCulture),
                ["DurationInSeconds"] = (int)Duration(video).TotalSeconds,
                ["DurationText"] = DurationText(video),
                ["PubDate"] = video["PubDate"],
                ["ChannelId"] = channel?["Title"],
                ["ChannelName"] = channel?["Title"],
                ["ChannelUnid"] = channel?["UnId"],
                ["View"] = View("VideoItem"),
                ["ContentItems"] = withRelated ? new JArray((video["Related"] ?? new JArray()).Select(r => Video((string)r, rc)).Where(r => r != null).Select(r => ContentItem(r, rc, false))) : null
            };
        }

        /// <summary>
        /// Video/VideoDetails?Id=id: the video first, its recommendations inside it.
        /// </summary>
        public JObject VideoDetails(string id, RequestContext rc)
        {
            var video = Video(id, rc);
            if (video == null)
                return null;
            var channel = ChannelOf(video, rc);
            return new JObject
            {
                ["Title"] = channel?["Title"],
                ["ChannelCode"] = channel?["Id"],
                ["ChannelUnid"] = channel?["UnId"],
                ["View"] = View("VideoDetails"),
                ["ContentItems"] = new JArray(ContentItem(video, rc, true))
            };
        }

        /// <summary>
        /// Events/VerifyLivestream?Id=code: the event once it has begun, NoData before.
        /// </summary>
        public JObject LiveEvent(string code, RequestContext rc)
        {
            var live = EventVideo(code, rc);
            if (live == null || !IsLive)
                return null;
            return new JObject { ["Code"] = live["Code"], ["Command"] = LiveCommand(live, rc) };
        }

        /// <summary>
        /// Settings/AppStart: appstart.json with the promo countdown set from the server clock to the event start.
        /// </summary>
        public JObject AppStart(RequestContext rc)
        {
            var data = Localize(appStart, rc);
            if (data["RemoteSettings"]?["PromoSettings"] is JObject promo)
            {
                var now = DateTimeOffset.UtcNow;
                promo["LiveEventStart"] = eventStart.ToString("dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture);
                promo["LiveEventUtsSeconds"] = eventStart.ToUnixTimeSeconds();
                promo["DateTimeNow"] = now.ToString("dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture);
                promo["CurrentUtcSeconds"] = now.ToUnixTimeSeconds();
            }
            return data;
        }

        /// <summary>
        /// Article/ArticlePage?Id=id.
        /// </summary>
        public JObject ArticlePage(string id, RequestContext rc)
        {
            var article = Find(articles, id, rc);
            if (article == null)
                return null;
            return new JObject
            {
                ["PageId"] = 6,
                ["Name"] = "ArticleDetail1Area",
                ["Title"] = article["Title"],
                ["View"] = View("ArticleDetail1Area"),
                ["Menus"] = new JArray(),
                ["DefaultDataProvider"] = Link(rc, "Article", "ArticleDetails", "Id", id)
            };
        }

        /// <summary>
        /// Article/ArticleDetails?Id=id: one article item, its text in the first element of its first area.
        /// </summary>
        public JObject ArticleDetails(string id, RequestContext rc)
        {
            var article = Find(articles, id, rc);
            if (article == null)
                return null;
            var element = new JObject { ["Id"] = "text", ["View"] = View("Text"), ["Value"] = new JObject { ["Text"] = article["Text"] } };
            var area = new JObject { ["Name"] = "Body", ["View"] = View("ArticleBody"), ["Areas"] = new JArray(), ["Elements"] = new JArray(element) };
            var item = new JObject
            {
                ["ClassName"] = "ValviviaArticleContentItem",
                ["Name"] = id,
                ["Title"] = article["Title"],
                ["Subtitle"] = article["Subtitle"],
                ["View"] = View("ArticleDetail1Area"),
                ["Areas"] = new JArray(area)
            };
            return new JObject { ["Menus"] = new JArray(), ["ContentItems"] = new JArray(item) };
        }
    }
}
