/*
 * Tests the client's request layer in-process against LoopbackServer instead of the app. Serve
 * starts a server whose handler returns the given JSON with each "#" replaced by a running count,
 * so each response differs and a reply read from cache can be told from a fresh one. It also
 * builds a settings object with the server's address, folder, client type, country code, cache
 * time and resolution; the assertions expect requests to carry these values whatever the link
 * says. The tests cover caching, offline reads, header errors, null and unknown JSON items, and
 * HTTP failures mapped to the project's exceptions.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using SymeNix.AppServices.Services;
using VelbeNo.Client.Exceptions;
using VelbeNo.Client.Models;
using VelbeNo.Client.Models.Interfaces;
using VelbeNo.Client.Services;
using VelbeNo.Client.Services.RequestProviders;
using VelbeNo.Client.Services.Settings;
using VelbeNo.Client.Shared.Data.Types;
using Xamarin.Essentials;
using Xunit;

namespace MelmeVex.Tests
{
    public class RequestProviderTests
    {
        /// <summary>
        /// Shared by all servers of the run, so tests compare titles rather than expect a given
        /// number.
        /// </summary>
        private static int served;

        private static LoopbackServer Serve(string json, int status = 200)
        {
            // Example: "Home #" is answered as "Home 1", then "Home 2", and so on.
            var server = new LoopbackServer((request, body) => (status, json.Replace("#", (++served).ToString())));
            // Built only for its constructor; the object is not kept.
            new SettingsServiceBase
            {
                ServerSchemeName = "http",
                ServerHost = "127.0.0.1",
                ServerPort = server.Port,
                ServerFolder = "Mobile_V6",
                AppName = "MelmeVex",
                ClientType = ClientType.AndroidPhone,
                CountryCode = "EN-US",
                ServicesCache = TimeSpan.FromHours(2),
                Resolution = "1080x1920"
            };
            return server;
        }

        private static string PageUri(string channel) =>
            new RequestBuilder("Api/MelmeVex/AndroidTablet/DE-DE/Page/OpenPage/?ChannelId=" + channel).GetUri();

        [Fact]
        public async Task PageIsFetchedWithTheSettingsAndThenReadFromTheCacheUntilForced()
        {
            using (var server = Serve("{\"Header\":{\"Error\":{\"Code\":0}},\"Data\":{\"Title\":\"Home #\"}}"))
            {
                var provider = new ServiceProvider();
                // The port in the channel id keeps this uri apart from those used with other
                // servers.
                var uri = PageUri("Home_" + server.Port);

                var first = await provider.GetWithCacheAsync<ServiceResult<ModelPage>>(uri);
                var cached = await provider.GetWithCacheAsync<ServiceResult<ModelPage>>(uri);
                // Three reads: a request, a cache hit and a forced request, so the server sees two
                // requests and only the forced title differs.
                var forced = await provider.GetWithCacheAsync<ServiceResult<ModelPage>>(uri, true);

                // The link's client type and country code are replaced by the settings', the slash
                // before the query is dropped and the resolution is appended.
                Assert.StartsWith("/Mobile_V6/Api/MelmeVex/AndroidPhone/EN-US/Page/OpenPage?ChannelId=Home_", server.Requests[0]);
                Assert.Contains("&Resolution=1080x1920", server.Requests[0]);
                // A link whose query follows the action without a slash asks the same endpoint.
                Assert.Equal(uri, new RequestBuilder("Api/MelmeVex/AndroidTablet/DE-DE/Page/OpenPage?ChannelId=Home_" + server.Port).GetUri());
                Assert.Equal(2, server.Requests.Count);
                Assert.Equal(first.Data.Title, cached.Data.Title);
                Assert.NotEqual(first.Data.Title, forced.Data.Title);
            }
        }

        [Fact]
        public async Task OfflineReadsTheCachedCopyAndNothingWithoutOne()
        {
            using (var server = Serve("{\"Header\":{\"Error\":{\"Code\":0}},\"Data\":{\"Title\":\"Home #\"}}"))
            {
                var provider = new ServiceProvider();
                var uri = PageUri("Offline_" + server.Port);
                var online = await provider.GetWithCacheAsync<ServiceResult<ModelPage>>(uri);
                // Switched off for the block and restored in finally so later tests keep network
                // access.
                Connectivity.NetworkAccess = NetworkAccess.None;
                try
                {
                    // Forced while offline still returns the cached copy.
                    var offline = await provider.GetWithCacheAsync<ServiceResult<ModelPage>>(uri, true);
                    var missing = await provider.GetWithCacheAsync<ServiceResult<ModelPage>>(uri + "&x=1");
                    Assert.Equal(online.Data.Title, offline.Data.Title);
                    Assert.Null(missing);
                    // With nothing cached the article loaders give null, as the other loaders do.
                    var articleLink = "Api/MelmeVex/AndroidPhone/EN-US/Article/ArticlePage/?Id=Offline_" + server.Port;
                    Assert.Null(await new ArticleService().OpenArticlePageAsync(articleLink));
                    Assert.Null(await new ArticleService().ArticleDetailsAsync(articleLink));
                    // Only the first, online read reached the server.
                    Assert.Single(server.Requests);
                }
                finally
                {
                    Connectivity.NetworkAccess = NetworkAccess.Internet;
                }
            }
        }

        [Fact]
        public async Task ErrorCodeInTheHeaderThrowsServiceException()
        {
            using (Serve("{\"Header\":{\"Error\":{\"Code\":1001,\"Message\":{\"Title\":\"Failed\"}}}}"))
            {
                // GetAsync returns a result carrying the error header; ValidateHeader is what
                // turns code 1001 into an exception.
                var result = await new ServiceProvider().GetAsync<ServiceResult<ModelPage>>(PageUri("Error"));
                var error = Assert.Throws<ServiceException>(() => new ServicesBase().ValidateHeader(result.Header));
                Assert.Equal(1001, (int)error.Code);
                Assert.Equal("Failed", error.ServerMessage.Title);
            }
        }

        [Fact]
        public async Task NullCommandsNullItemsAndZoneDataAreRead()
        {
            using (Serve("{\"Header\":{\"Error\":{\"Code\":0}},\"Data\":{\"Title\":\"T\",\"Command\":null,\"Menus\":[null]}}"))
            {
                var page = await new ServiceProvider().GetAsync<ServiceResult<ModelPage>>(PageUri("Nulls"));
                Assert.Null(page.Data.Command);
                Assert.Equal(new IModelMenu[] { null }, page.Data.Menus);
            }
            // A zone whose class name is unknown is still read with its name.
            using (Serve("{\"Header\":{\"Error\":{\"Code\":0}},\"Data\":{\"ZoneModule\":{\"Type\":\"Parallel\",\"Zones\":[{\"Name\":\"z\",\"Data\":{\"ClassName\":\"Unknown\"}}]}}}"))
            {
                var start = await new ServiceProvider().GetAsync<ServiceResult<AppStartContent>>(PageUri("Zones"));
                Assert.Equal("z", start.Data.ZoneModule.Zones[0].Name);
            }
        }

        [Theory]
        [InlineData(401, typeof(ServiceAuthenticationException))]
        [InlineData(500, typeof(HttpRequestExceptionEx))]
        public async Task HttpFailuresBecomeTheProjectsExceptions(int status, Type expected)
        {
            using (Serve("{}", status))
            {
                // Record.ExceptionAsync captures the exception so its type can be checked: 401 and
                // 500 map to different types.
                var error = await Record.ExceptionAsync(() =>
                    new ServiceProvider().PostAsync<ServiceResult<ModelPage>>(PageUri("Post"), new { VideoIds = new[] { "1" } }));
                Assert.IsType(expected, error);
            }
        }
    }
}
