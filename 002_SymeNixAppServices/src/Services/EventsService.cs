/*
 * Checks a livestream by link. With no internet access it returns null without a request.
 * Otherwise it drops the link's first character and sends an uncached GET. It then validates the
 * header and returns the live-event item.
 */
using SymeNix.AppServices.Models;
using VelbeNo.Client.Models;
using VelbeNo.Client.Services;
using VelbeNo.Client.Services.RequestProviders;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace SymeNix.AppServices.Services
{
    public class EventsService : ServicesBase
    {
        public Task<ValviviaLiveEventContentItem> VerifyLivestreamAsync(string dataProviderLink)
        {
            return Task.Run<ValviviaLiveEventContentItem>(async () =>
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                    return null;

                // Substring(1) drops the first character, so a link "/a/b" is requested as "a/b".
                string uri = new RequestBuilder(dataProviderLink.Substring(1)).GetUri();

                ServiceResult<ValviviaLiveEventContentItem> result = await serviceProvider.GetAsync<ServiceResult<ValviviaLiveEventContentItem>>(uri);
                if(result!=null)
                {
                    ValidateHeader(result.Header);
                    return result?.Data;
                }
                return null;
            });
        }
    }
}
