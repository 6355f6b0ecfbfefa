using System.Linq;
using System.Threading.Tasks;
using SymeNix.AppServices;
using SymeNix.AppServices.Models;
using SymeNix.AppServices.Services;
using VelbeNo.Client.Managers;
using Xamarin.Forms;
using Xunit;

namespace MelmeVex.Tests
{
    /// <summary>
    /// The 002 services, called as their view models call them, against the content server stand-in.
    /// </summary>
    public class ServicesTests
    {
        private const string Link = "Api/MelmeVex/AndroidPhone/EN-US/";

        static ServicesTests()
        {
            Device.PlatformServices = new FormsHost.HeadlessPlatformServices(new FormsHost.UiLoop(), Device.Android);
            Device.SetIdiom(TargetIdiom.Phone);
        }

        private static void InitSettings(int port)
        {
            new GlobalSettings().Init();
            GlobalSettings.Instance.ServerSchemeName = "http";
            GlobalSettings.Instance.ServerHost = "127.0.0.1";
            GlobalSettings.Instance.ServerPort = port;
        }

        [Fact]
        public async Task PagesVideosAndArticlesComeFromTheServer()
        {
            using (var server = new ContentServerProcess())
            {
                InitSettings(server.Port);
                var start = await new AppStartService().AppStartAsync();
                var home = await new PageService().OpenPageAsync("Homepage_Phone_2021");
                var channel = await new VideoService().LoadChannelAsync("/" + Link + "Video/Channel/?ChannelId=news");
                var article = await new ArticleService().ArticleDetailsAsync(Link + "Article/ArticleDetails/?Id=imprint");

                Assert.NotNull(start.RemoteSettings);
                Assert.Contains(home.MenuCast<VelbeNo.Client.Models.ModelMenu>(), menu => menu.View.Name == "SideMenu");
                Assert.Equal(3, channel.MenuItems.Count);
                Assert.NotNull(article);
            }
        }

        [Fact]
        public async Task SearchIgnoresCaseAndFavouritesAreMarked()
        {
            using (var server = new ContentServerProcess())
            {
                InitSettings(server.Port);
                var videos = new VideoService();
                var found = await videos.SearchVideosAsync(Link + "Video/Search/", "FESTIVAL");
                var none = await videos.SearchVideosAsync(Link + "Video/Search/", "zzz");

                new FavoritesManager().AddFavorite("v3001");
                var favourites = await videos.LoadFavoritesAsync(Link + "Video/Favorites/");
                var details = await videos.VideoDetailsAsync(Link + "Video/VideoDetails/?Id=v3001");

                Assert.Equal(2, found.MenuItems.Count);
                Assert.True(none == null || none.MenuItems == null || none.MenuItems.Count == 0);
                Assert.Single(favourites.MenuItems);
                Assert.True(details.ContentItemsCast<CustomVideoContentItem>().First().IsFavorite);
            }
        }

        [Fact]
        public async Task LiveEventIsReportedOnlyOnceItHasStarted()
        {
            var verify = "/" + Link + "Events/VerifyLivestream/?Id=42";
            using (var server = new ContentServerProcess(eventInSeconds: 300))
            {
                InitSettings(server.Port);
                Assert.Null(await new EventsService().VerifyLivestreamAsync(verify));
            }
            using (var server = new ContentServerProcess(eventInSeconds: 0))
            {
                InitSettings(server.Port);
                Assert.NotNull(await new EventsService().VerifyLivestreamAsync(verify));
            }
        }
    }
}
