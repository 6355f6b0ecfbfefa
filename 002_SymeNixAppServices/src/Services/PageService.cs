/*
 * Loads pages and the hero stage through the cached service provider, each call on a worker
 * thread. OpenPageAsync builds its URI from the Page controller, the OpenPage action and the given
 * name. The other two methods take the URI straight from a data-provider link. Every method
 * returns null when no result comes back; otherwise it validates the header and then returns Data.
 */
using SymeNix.AppServices.Models;
using VelbeNo.Client.Models;
using VelbeNo.Client.Services;
using VelbeNo.Client.Services.RequestProviders;
using System;
using System.Threading.Tasks;

namespace SymeNix.AppServices.Services
{
    public class PageService : ServicesBase
    {
        public PageService()
        {
            Controller = "Page";
        }

		public Task<ModelPage> OpenPageAsync(string name, bool forceRefresh = false)
		{
			return Task.Run<ModelPage>(async () =>
			{
				// The page name is sent as the request's ChannelId.
				string uri = new RequestBuilder
				{
					Controller = Controller,
					Action = "OpenPage",
					ChannelId = name
				}.GetUri();

                ServiceResult<ModelPage> result = await serviceProvider.GetWithCacheAsync<ServiceResult<ModelPage>>(uri, forceRefresh);
                if (result != null)
                {
                    ValidateHeader(result.Header);
                    return result?.Data;
                }
                return null;
            });
		}


        /// <summary>
        /// The link alone decides the request; Controller is not added.
        /// </summary>
        public Task<ModelPage> OpenPageByDataProviderAsync(string dataProviderLink , bool forceRefresh = false)
        {
            return Task.Run<ModelPage>(async () =>
            {
                string uri = new RequestBuilder(dataProviderLink).GetUri();

                ServiceResult<ModelPage> result = await serviceProvider.GetWithCacheAsync<ServiceResult<ModelPage>>(uri, forceRefresh);
                if (result != null)
                {
                    ValidateHeader(result.Header);
                    return result?.Data;
                }
                return null;
            });
        }

        /// <summary>
        /// The hero stage arrives as a CustomVideoMenuItem; forceRefresh goes to the cache.
        /// </summary>
        public Task<CustomVideoMenuItem> LoadHeroStageAsync(string dataProviderLink, bool forceRefresh = false)
        {
            return Task.Run<CustomVideoMenuItem>(async () =>
            {
                string uri = new RequestBuilder(dataProviderLink).GetUri();

                ServiceResult<CustomVideoMenuItem> result = await serviceProvider.GetWithCacheAsync<ServiceResult<CustomVideoMenuItem>>(uri, forceRefresh);
                if (result != null)
                {
                    ValidateHeader(result.Header);
                    return result?.Data;
                }
                return null;
            });
        }
    }
}
