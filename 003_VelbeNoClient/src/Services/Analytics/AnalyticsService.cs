/*
 * Sends a single analytics event to the server as a GET request. Optional values are copied into a
 * RequestBuilder only when present, so they appear in the query string only then. Only the
 * response header is checked.
 */
using VelbeNo.Client.Models;
using VelbeNo.Client.Services.Analytics;
using VelbeNo.Client.Services.RequestProviders;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace VelbeNo.Client.Services.Analytics
{
    public class AnalyticsService : ServicesBase
    {
        /// <summary>
        /// Fire-and-forget: callers don't await it; a failure after the request started ends in
        /// the returned task, where TaskScheduler.UnobservedTaskException reports it, instead of
        /// ending the process on a thread without a synchronization context.
        /// </summary>
        public async Task WriteAnalytics(string eventName, string title = null, string id = null, string channelId = null,int? playtime = null, int? length = null , string optStr1 = null, string optStr2= null)
        {
            // Without internet access the event is dropped without error, and no request is built.
            if(Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                return;
            }
            // Controller and Action become the last two path segments in GetUri, and AnaEvent is
            // the first query value.
            RequestBuilder requestBuilder = new RequestBuilder()
            {
                Controller = "Analytics",
                Action = "WriteAnalytics",
                AnaEvent = eventName
            };
            // Each RequestBuilder setter appends to its query collection on every call, so these
            // guards keep empty strings and null numbers out of the URI.
            if(!string.IsNullOrEmpty(title))
            {
                requestBuilder.AnaTitle = title;
            }

            if (!string.IsNullOrEmpty(id))
            {
                requestBuilder.Id = id;
            }

            if (!string.IsNullOrEmpty(channelId))
            {
                requestBuilder.ChannelId = channelId;
            }

            if(playtime.HasValue)
            {
                requestBuilder.AnaPlaytime = playtime;
            }

            if(length.HasValue)
            {
                requestBuilder.AnaLength = length;
            }

            if(!string.IsNullOrEmpty(optStr1))
            {
                requestBuilder.OptStr1 = optStr1;
            }

            if(!string.IsNullOrEmpty(optStr2))
            {
                requestBuilder.OptStr2 = optStr2;
            }

            // The response body is never read. Only its header is passed to the inherited
            // ValidateHeader, so any exception it raises ends in the returned task.
            ServiceResult<ModelPage> analytics = await serviceProvider.GetAsync<ServiceResult<ModelPage>>(requestBuilder.GetUri(), "");
            ValidateHeader(analytics.Header);
        }
    }
}
