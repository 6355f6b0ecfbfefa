/*
 * Collects request parameters and turns them into an absolute API URI. Every property setter
 * records its value in one query collection, and GetUri then joins the server settings, the
 * controller/action path and that collection into the final address. The link-parsing constructor
 * reads paths in the same segment layout that GetUri writes, so a server link can be turned back
 * into a builder. Server values come from SettingsServiceBase.InternalInstance, which must be set
 * up before GetUri is called.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using VelbeNo.Client.Services.Settings;

namespace VelbeNo.Client.Services.RequestProviders
{
    public class RequestBuilder
    {
        private string channelid;
        private string channelUnid;
        private string id;
        private string dataSource;
        private string title;        
        private string anaEvent;
        private string anaTitle;        
        private int? anaDefLength;
        private int? anaLength;                        
        private int? anaPlaytime;
        private string optStr1;
        private string optStr2;
        /// <summary>
        /// Keeps every setter call, not just the latest. A key set twice stays in it with both
        /// values, and GetUri emits both, while the property getter returns only the last value.
        /// </summary>
        private NameValueCollection queryCollection = new NameValueCollection();

        public RequestBuilder()
        {
        }

        /// <summary>
        /// For example, "Api/a/b/c/Page/Open?Id=5" gives Controller "Page", Action "Open" and Id
        /// "5". Segment 0 must read "api" in any letter case, and the link needs at least six
        /// segments, or the indexing below throws.
        /// </summary>
        public RequestBuilder(string dataProviderLink)
        {
            Uri dataLink = new Uri(dataProviderLink, UriKind.Relative);
            // A leading '/' makes the first segment empty, so such a link fails the "API" check
            // and leaves the builder unset.
            string[] pathSegments = dataLink.OriginalString.Split(new char[] { '/' });
            if (pathSegments.Count() == 0 || pathSegments[0].ToUpper() != "API") return;
            // Segments 1 to 3 carry app name, client type and country code, which GetUri takes
            // from settings instead, so they are not read here.
            this.Controller = pathSegments[4];
            // A query written right after the action ("OpenPage?ChannelId=x") is no part of it.
            this.Action = pathSegments[5].Split('?')[0];
            // Query values are read from the last path segment only, after its '?'. Empty values
            // are skipped, so they add nothing to the query.
            NameValueCollection linkQuery = HttpUtility.ParseQueryString(pathSegments.LastOrDefault().Split('?').Last());
            string channelId = linkQuery.Get("ChannelId");
            if (!string.IsNullOrEmpty(channelId))
            {
                ChannelId = channelId;
            }
            string channelUnid = linkQuery.Get("ChannelUnid");
            if (!string.IsNullOrEmpty(channelUnid))
            {
                ChannelUnid = channelUnid;
            }
            string id = linkQuery.Get("Id");
            if (!string.IsNullOrEmpty(id))
            {
                Id = id;
            }
            string dataSource = linkQuery.Get("DataSource");
            if(!string.IsNullOrEmpty(dataSource))
            {
                DataSource = dataSource;
            }
        }

        public string Controller { get; set; }
        public string Action { get; set; }

        /// <summary>
        /// Each setter below goes through the backing field and also appends to queryCollection, so
        /// assigning the same property twice adds the key twice.
        /// </summary>
        public string ChannelId
        {
            get { return channelid; }
            set { channelid = value; queryCollection.Add("ChannelId", value); }
        }

        public string ChannelUnid
        {
            get { return channelUnid; }
            set { channelUnid = value; queryCollection.Add("ChannelUnid", value); }
        }

        public string Id
        {
            get { return id; }
            set { id = value; queryCollection.Add("Id", value); }
        }

        public string DataSource
        {
            get { return dataSource; }
            set { dataSource = value; queryCollection.Add("DataSource", value); }
        }

        public string Title
        {
            get { return title; }
            set { title = value; queryCollection.Add("Title", value); }
        }

        public string AnaEvent
        {
            get { return anaEvent; }
            set { anaEvent = value; queryCollection.Add("AnaEvent", value); }
        }

        public string AnaTitle
        {
            get { return anaTitle; }
            set { anaTitle = value; queryCollection.Add("AnaTitle", value); }
        }

        /// <summary>
        /// For a null int?, ToString() gives an empty string, so the key is still added, with an
        /// empty value.
        /// </summary>
        public int? AnaDefLength
        {
            get { return anaDefLength; }
            set { anaDefLength = value; queryCollection.Add("AnaDefLength", value.ToString()); }
        }

        public int? AnaLength
        {
            get { return anaLength; }
            set { anaLength = value; queryCollection.Add("AnaLength", value.ToString()); }
        }

        public int? AnaPlaytime
        {
            get { return anaPlaytime; }
            set { anaPlaytime = value; queryCollection.Add("AnaPlaytime", value.ToString()); }
        }

        public string OptStr1
        {
            get { return optStr1; }
            set { optStr1 = value; queryCollection.Add("OptStr1", value); }
        }

        public string OptStr2
        {
            get { return optStr2; }
            set { optStr2 = value; queryCollection.Add("OptStr2", value); }
        }

        /// <summary>
        /// Builds the absolute request URI from the server settings and the collected query parameters.
        /// </summary>
        public string GetUri()
        {
            
            // ServerPort is optional; without it UriBuilder keeps the default port for the scheme.
            UriBuilder builder = new UriBuilder(SettingsServiceBase.InternalInstance.ServerSchemeName, SettingsServiceBase.InternalInstance.ServerHost);
            if (SettingsServiceBase.InternalInstance.ServerPort.HasValue)
            {
                builder.Port = SettingsServiceBase.InternalInstance.ServerPort.Value;
            }
            // Trimming '/' from the folder keeps the path from having doubled slashes. For
            // example, folder "/svc/", app "X", client "Tv", country "de" with Page/Open gives
            // "svc/Api/X/Tv/de/Page/Open".
            builder.Path = string.Format("{0}/Api/{1}/{2}/{3}/{4}/{5}"
                                                , SettingsServiceBase.InternalInstance.ServerFolder.Trim('/')
                                                , SettingsServiceBase.InternalInstance.AppName
                                                , SettingsServiceBase.InternalInstance.ClientType.ToString()
                                                , SettingsServiceBase.InternalInstance.CountryCode
                                                , Controller
                                                , Action);
            // SelectMany flattens each key into one "key=value" pair per stored value,
            // URL-encoding both parts, so a space in a value becomes '+'.
            List<string> allparams = queryCollection.AllKeys.SelectMany(key =>
               {
                   return queryCollection.GetValues(key);
               }, (key, value) =>
                {
                    return string.Format("{0}={1}", HttpUtility.UrlEncode(key), HttpUtility.UrlEncode(value));
                }).ToList();
            // These fixed parameters are always appended after the collected ones, and their
            // values are added without URL encoding.
            allparams.Add("DeviceId=" + SettingsServiceBase.InternalInstance.DeviceId);
            allparams.Add("Nation=" + SettingsServiceBase.InternalInstance.Nation);
            // The boolean becomes 1 or 0, so TestMode true gives "TestMode=1".
            allparams.Add("TestMode=" + Convert.ToInt32(SettingsServiceBase.InternalInstance.TestMode).ToString());
            allparams.Add("DeviceModel=" + SettingsServiceBase.InternalInstance.DeviceModel);
            allparams.Add("OSVersion=" + SettingsServiceBase.InternalInstance.OSVersion);
            allparams.Add("Resolution=" + SettingsServiceBase.InternalInstance.Resolution);
            // The parameters are joined with '&' and become the query part of the URI that is
            // returned.
            builder.Query = String.Join("&", allparams);
            return builder.ToString();
        }
    }
}
