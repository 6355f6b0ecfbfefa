// Stand-in for the content server (Mobile_V6 API): HTTP on 127.0.0.1, serving the app's pages, channels, videos,
// favourites, search, articles, start settings and live event, and printing the analytics events it gets;
// it also stands in for the location service, looking the caller's address up in Data/locations.json.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ContentServer
{
    /// <summary>
    /// Usage: ContentServer [--port 5080] [--event-in 120]
    /// --port: loopback port to listen on; --event-in: seconds from server start to the live event start.
    /// Answers GET/POST /{folder}/Api/{app}/{client}/{country}/{Controller}/{Action}?query in the
    /// ServiceResult envelope, and GET /Api/Locations as plain JSON. Runs until killed.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Query keys of an analytics call that are printed, in the order the app's request builder adds them.
        /// </summary>
        static readonly string[] AnalyticsKeys = { "AnaTitle", "Id", "ChannelId", "AnaDefLength", "AnaLength", "AnaPlaytime", "OptStr1", "OptStr2", "Nation" };

        static Catalog catalog;

        public static int Main(string[] args)
        {
            int port = 5080;
            int eventIn = 120;
            for (int i = 0; i < args.Length; i += 2)
            {
                int value = 0;
                bool ok = i + 1 < args.Length && int.TryParse(args[i + 1], out value);
                if (ok && args[i] == "--port")
                    port = value;
                else if (ok && args[i] == "--event-in")
                    eventIn = value;
                else
                {
                    Console.Error.WriteLine("usage: ContentServer [--port <port>] [--event-in <seconds>]");
                    return 2;
                }
            }

            catalog = new Catalog(Path.Combine(AppContext.BaseDirectory, "Data"), DateTimeOffset.UtcNow.AddSeconds(eventIn));

            var listener = new HttpListener();
            string prefix = string.Format("http://127.0.0.1:{0}/", port);
            listener.Prefixes.Add(prefix);
            try
            {
                listener.Start();
            }
            catch (HttpListenerException e)
            {
                Console.Error.WriteLine("ContentServer: cannot listen on " + prefix + ": " + e.Message);
                return 1;
            }

            Console.CancelKeyPress += (s, e) =>
            {
                e.Cancel = true;
                listener.Close();
            };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => listener.Close();

            Console.WriteLine("ContentServer listening on " + prefix);
            Console.Out.Flush();

            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    break;
                }
                catch (HttpListenerException)
                {
                    continue;
                }
                Task.Run(() => Answer(context));
            }
            return 0;
        }

        static void Answer(HttpListenerContext context)
        {
            int status = 200;
            JToken body;
            try
            {
                body = Route(context.Request, ref status);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("ContentServer: " + context.Request.Url + ": " + e);
                status = 500;
                body = new JObject { ["Message"] = e.Message };
            }
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(Prune(body).ToString(Formatting.None));
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // The client went away or the server is stopping.
            }
        }

        static JToken Route(HttpListenerRequest request, ref int status)
        {
            string[] segments = request.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
            int api = Array.FindIndex(segments, s => s.Equals("Api", StringComparison.OrdinalIgnoreCase));
            string[] rest = api < 0 ? new string[0] : segments.Skip(api + 1).ToArray();

            if (rest.Length == 1 && rest[0].Equals("Locations", StringComparison.OrdinalIgnoreCase))
                return catalog.Location(request.RemoteEndPoint.Address);

            if (rest.Length < 5)
            {
                status = 404;
                return new JObject { ["Message"] = "Not an API path: " + request.Url.AbsolutePath };
            }

            var rc = new RequestContext { AppName = rest[0], ClientType = rest[1], CountryCode = rest[2] };
            NameValueCollection query = HttpUtility.ParseQueryString(request.Url.Query);
            string channelId = query["ChannelId"];
            string id = query["Id"];

            string dataType;
            JObject data;
            int code = 0;
            switch ((rest[3] + "/" + rest[4]).ToLowerInvariant())
            {
                case "settings/appstart":
                    dataType = "AppStart";
                    data = catalog.AppStart(rc);
                    break;
                case "page/openpage":
                    dataType = "Page";
                    data = catalog.Page(channelId, rc);
                    break;
                case "video/channel":
                    dataType = "Channel";
                    data = catalog.Channel(channelId, rc);
                    break;
                case "video/herostage":
                    dataType = "HeroStage";
                    data = catalog.HeroStage(channelId, rc);
                    break;
                case "video/favorites":
                    dataType = "Channel";
                    data = catalog.Favorites(ReadBody(request)?["VideoIds"]?.Values<string>() ?? Enumerable.Empty<string>(), rc);
                    break;
                case "video/search":
                    dataType = "Channel";
                    data = catalog.Search((string)ReadBody(request)?["SearchKeyword"], rc);
                    break;
                case "video/videopage":
                    dataType = "Page";
                    data = catalog.VideoPage(id, false, rc);
                    break;
                case "video/livepage":
                    dataType = "Page";
                    data = catalog.VideoPage(id, true, rc);
                    break;
                case "video/videodetails":
                    dataType = "Video";
                    data = catalog.VideoDetails(id, rc);
                    break;
                case "events/verifylivestream":
                    dataType = "LiveEvent";
                    data = catalog.LiveEvent(id, rc);
                    break;
                case "article/articlepage":
                    dataType = "Page";
                    data = catalog.ArticlePage(id, rc);
                    break;
                case "article/articledetails":
                    dataType = "Article";
                    data = catalog.ArticleDetails(id, rc);
                    break;
                case "analytics/writeanalytics":
                    dataType = "Analytics";
                    data = null;
                    RecordAnalytics(query);
                    break;
                default:
                    dataType = rest[3];
                    data = null;
                    break;
            }
            if (data == null && dataType != "Analytics")
                code = 100;

            return new JObject
            {
                ["Header"] = new JObject { ["Error"] = new JObject { ["Code"] = code }, ["DataType"] = dataType },
                ["Data"] = data
            };
        }

        /// <summary>
        /// The posted JSON object, or null when there is none.
        /// </summary>
        static JObject ReadBody(HttpListenerRequest request)
        {
            if (!request.HasEntityBody)
                return null;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                try
                {
                    return JToken.Parse(reader.ReadToEnd()) as JObject;
                }
                catch (JsonReaderException)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// One stdout line per event: analytics: &lt;AnaEvent&gt; Key=Value ...
        /// </summary>
        static void RecordAnalytics(NameValueCollection query)
        {
            var line = new StringBuilder("analytics: " + (query["AnaEvent"] ?? "(none)"));
            foreach (string key in AnalyticsKeys)
            {
                string value = query[key];
                if (value != null)
                    line.Append(' ').Append(key).Append('=').Append(value.Any(c => char.IsWhiteSpace(c) || c == '"') ? JsonConvert.ToString(value) : value);
            }
            Console.WriteLine(line.ToString());
            Console.Out.Flush();
        }

        /// <summary>
        /// Drops null properties and null list elements (the app's converters fail on them).
        /// </summary>
        static JToken Prune(JToken token)
        {
            var nulls = token is JContainer container ? container.Descendants().Where(t => t.Type == JTokenType.Null).ToList() : new List<JToken>();
            foreach (var t in nulls)
            {
                if (t.Parent is JProperty p)
                    p.Remove();
                else
                    t.Remove();
            }
            return token;
        }
    }
}
