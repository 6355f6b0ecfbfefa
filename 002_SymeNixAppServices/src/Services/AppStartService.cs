/*
 * Fetches start-up content from the AppStart action of the Settings controller, through the cached
 * service provider, on a worker thread. forceRefresh is passed on to the cache call. A null result
 * gives null; otherwise ValidateHeader checks the header before Data is returned.
 */
using SymeNix.AppServices.Models;
using VelbeNo.Client.Models;
using VelbeNo.Client.Services;
using VelbeNo.Client.Services.RequestProviders;
using System;
using System.Threading.Tasks;

namespace SymeNix.AppServices.Services
{
    public class AppStartService : ServicesBase
    {
        public AppStartService()
        {
            Controller = "Settings";
        }

        public Task<AppStartContent> AppStartAsync(bool forceRefresh = false)
        {
            return Task.Run<AppStartContent>(async () =>
            {
                string uri = new RequestBuilder
                {
                    Controller = Controller,
                    Action = "AppStart"
                }.GetUri();

                ServiceResult<AppStartContent> result = await serviceProvider.GetWithCacheAsync<ServiceResult<AppStartContent>>(uri, forceRefresh);

                if(result != null)
                {
                    ValidateHeader(result.Header);
                    return result?.Data;
                }
                return null;
            });
        }
    }
}
