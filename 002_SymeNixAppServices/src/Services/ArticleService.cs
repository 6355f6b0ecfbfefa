/*
 * Loads an article page and article details from a data-provider link, each on a worker thread
 * through the cached service provider. Both methods build the URI from the link alone and pass
 * forceRefresh to the cache. They check the header only when a result arrives. The returned Data
 * may itself be null.
 */
using SymeNix.AppServices.Models;
using VelbeNo.Client.Models;
using VelbeNo.Client.Services;
using VelbeNo.Client.Services.RequestProviders;
using System;
using System.Threading.Tasks;

namespace SymeNix.AppServices.Services
{
    public class ArticleService : ServicesBase
    {
        public ArticleService()
        {
            Controller = "Article";
        }

        /// <summary>
        /// Returns null when there is no result, as the other loaders do.
        /// </summary>
        public Task<ModelPage> OpenArticlePageAsync(string dataProviderLink, bool forceRefresh = false)
        {
            return Task.Run<ModelPage>(async () =>
            {
                string uri = new RequestBuilder(dataProviderLink).GetUri();

                ServiceResult<ModelPage> result = await serviceProvider.GetWithCacheAsync<ServiceResult<ModelPage>>(uri, forceRefresh);
                // ValidateHeader runs before Data is handed back, so a failing header check faults
                // the returned task instead of returning data.
                if (result != null)
                    ValidateHeader(result.Header);
                return result?.Data;
            });
        }

        /// <summary>
        /// Same as OpenArticlePageAsync: null when there is no result.
        /// </summary>
        public Task<ValviviaArticleContent> ArticleDetailsAsync(string dataProviderLink, bool forceRefresh = false)
        {
            return Task.Run<ValviviaArticleContent>(async () =>
            {
                string uri = new RequestBuilder(dataProviderLink).GetUri();

                ServiceResult<ValviviaArticleContent> result = await serviceProvider.GetWithCacheAsync<ServiceResult<ValviviaArticleContent>>(uri, forceRefresh);
                // The same order as OpenArticlePageAsync, with the result read as
                // ValviviaArticleContent.
                if (result != null)
                    ValidateHeader(result.Header);
                return result?.Data;
            });
        }

    }
}
