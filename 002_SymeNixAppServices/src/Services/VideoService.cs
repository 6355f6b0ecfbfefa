/*
 * Loads video channels, pages and details, and sends favourite and search requests. Each async
 * method runs on a worker thread and returns null when no result arrives; otherwise it validates
 * the header before returning Data. Loaders use the cached GET and pass forceRefresh on.
 * Favourites and search are sent as POST bodies. VideoDetailsAsync also stores favourite
 * information through FavoritesManager before it returns. VideoDetails is a blocking twin of it
 * that takes a video id and leaves favourites alone.
 */
using SymeNix.AppServices.Models;
using VelbeNo.Client.Managers;
using VelbeNo.Client.Models;
using VelbeNo.Client.Models.Interfaces;
using VelbeNo.Client.Services;
using VelbeNo.Client.Services.RequestProviders;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SymeNix.AppServices.Services
{
    public class VideoService : ServicesBase
    {
        public VideoService()
        {
            Controller = "Video";
        }

        /// <summary>
        /// Drops the link's first character before building the URI, as EventsService does; the
        /// channel comes back as a CustomMenu.
        /// </summary>
        public Task<CustomMenu> LoadChannelAsync(string dataProviderLink, bool forceRefresh = false)
        {
            return Task.Run<CustomMenu>(async () =>
            {
                string uri = new RequestBuilder(dataProviderLink.Substring(1)).GetUri();

                ServiceResult<CustomMenu> result = await serviceProvider.GetWithCacheAsync<ServiceResult<CustomMenu>>(uri, forceRefresh);
                if (result != null)
                {
                    ValidateHeader(result.Header);
                    return result?.Data;
                }
                return null;
            });
        }


        public Task<ModelPage> OpenVideoPageAsync(string dataProviderLink, bool forceRefresh = false)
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
        /// Loads video details by link and returns null when there is no result or no Data.
        /// </summary>
        public Task<CustomVideoContentList> VideoDetailsAsync(string dataProviderLink, bool forceRefresh = false)
        {
            return Task.Run<CustomVideoContentList>(async () =>
            {
                string uri = new RequestBuilder(dataProviderLink).GetUri();

                ServiceResult<CustomVideoContentList> result = await serviceProvider.GetWithCacheAsync<ServiceResult<CustomVideoContentList>>(uri, forceRefresh);
                if (result != null)
                {
                    ValidateHeader(result.Header);
                    if (result?.Data != null)
                    {
                        var favoritManager = new FavoritesManager();
                        // Favourites are set twice. First all top-level items are viewed as
                        // IFavorite. Then, if the list holds any CustomVideoContentItem, the items
                        // of the first one get the same treatment.
                        favoritManager.SetFavorites(result.Data.ContentItemsCast<IFavorite>());
                        var items = result.Data.ContentItemsCast<CustomVideoContentItem>();
                        if (items != null && items.Count > 0)
                            favoritManager.SetFavorites(items.FirstOrDefault().ContentItemsCast<IFavorite>());

                        return result?.Data;
                    }
                }
                return null;
            });
        }

        /// <summary>
        /// Builds the URI from the Video controller, the VideoDetails action and the id. It then
        /// blocks on Result until the cached call ends, and sets no favourites.
        /// </summary>
        public CustomVideoContentList VideoDetails(string videoId , bool forceRefresh = false)
        {
            string uri = new RequestBuilder
            {
                Controller = "Video",
                Action = "VideoDetails",
                Id = videoId
            }.GetUri();

            ServiceResult<CustomVideoContentList> result = serviceProvider.GetWithCacheAsync<ServiceResult<CustomVideoContentList>>(uri, forceRefresh).Result;
            if (result != null)
            {
                ValidateHeader(result.Header);
                if (result?.Data != null)
                {
                    return result?.Data;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the stored favourite video ids and posts them to the link, returning the
        /// CustomMenu sent back. With no stored favourites it returns null without any request.
        /// </summary>
        public Task<CustomMenu> LoadFavoritesAsync(string dataProviderLink)
        {
            return Task.Run<CustomMenu>(async () =>
            {
                var favoritMngr = new FavoritesManager();
                List<string> favorites = favoritMngr.GetFavorites();
                if (favorites == null || favorites.Count == 0)
                    return null;

                FavoritesPostData posting = new FavoritesPostData
                {
                    VideoIds = favorites
                };

                var uri = new RequestBuilder(dataProviderLink).GetUri();

                ServiceResult<CustomMenu> result = await serviceProvider.PostAsync<ServiceResult<CustomMenu>>(uri, posting);
                if (result != null)
                {
                    ValidateHeader(result.Header);
                    return result?.Data;
                }
                return null;
            });
        }


        /// <summary>
        /// Posts the keyword as given in a SearchPostData body, unchecked, including null or empty
        /// values. The request is a POST, not the cached GET the loaders use.
        /// </summary>
        public Task<CustomMenu> SearchVideosAsync(string dataProviderLink, string searchKeyword)
        {
            return Task.Run<CustomMenu>(async () =>
            {
                SearchPostData posting = new SearchPostData
                {
                    SearchKeyword = searchKeyword
                };

                var uri = new RequestBuilder(dataProviderLink).GetUri();

                ServiceResult<CustomMenu> result = await serviceProvider.PostAsync<ServiceResult<CustomMenu>>(uri, posting);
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
