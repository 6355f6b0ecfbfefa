/*
 * End-to-end tests that start a content server process and drive the app through an AppSession,
 * each with a fresh data home. Each step passes a command to Do with the text to wait for, then
 * asserts on the returned screen text. Analytics checks read the server's output lines.
 */
using Xunit;

namespace MelmeVex.Tests
{
    public class VideoPageTests
    {
        [Fact]
        public void TileOpensTheVideoWhichPlaysPausesAndOpensARecommendation()
        {
            // The app session is nested inside the server's using, so it is disposed before the
            // server it talks to.
            using (var server = new ContentServerProcess())
            using (var app = new AppSession(server.Port, AppSession.NewDataHome()))
            {
                app.WaitFor("Festival highlights");
                var video = app.Do("tap The new series", "Summer festival");
                Assert.Contains("(stack: MainPage > VideoPage)", video);
                Assert.Contains("[video Playing", video);
                Assert.Contains("/media/v1001/master.m3u8", video);
                Assert.Contains("\"A first look at the new series.\"", video);
                Assert.Contains("\"Background report\"", video);

                Assert.Contains("[video Paused", app.Do("tap video_controls/video_pause.png", "video-play.png"));

                app.Do("tap Summer festival", "== VideoPage");
                // Do only waits for the VideoPage heading, so Poll is used for the recommended
                // video's media path before checking that it plays.
                var recommended = app.Poll("/media/v3001/");
                Assert.Contains("[video Playing", recommended);

                Assert.Contains("== MainPage", app.Do("back", "Festival highlights"));
                // Quit is asserted before the server output is searched for the ItemShow and
                // ItemClose analytics lines.
                Assert.True(app.Quit());
                Assert.Contains(server.Output, line => line.StartsWith("analytics: ItemShow") && line.Contains("Id=v1001"));
                Assert.Contains(server.Output, line => line.StartsWith("analytics: ItemClose"));
            }
        }

        [Fact]
        public void StepAndSeekMoveThePlayerAndTheShownTime()
        {
            using (var server = new ContentServerProcess())
            using (var app = new AppSession(server.Port, AppSession.NewDataHome(), "--tablet"))
            {
                app.WaitFor("Festival highlights");
                app.Do("tap The new series", "forward_inactive");
                // Forward moves the shown time into the 00:00:1x range and back returns it to
                // 00:00:0x, matched on both the label and the player state.
                Assert.Contains("\"00:00:1", app.Do("tap video_controls/forward_inactive.png", "[video Playing 00:1"));
                Assert.Contains("\"00:00:0", app.Do("tap video_controls/back_inactive.png", "[video Playing 00:0"));
                // Half of the video's 3:25.
                Assert.Contains("\"00:01:42\"", app.Do("type slider 0.5", "[video Playing 01:4"));
            }
        }

        [Fact]
        public void TurnedPhoneShowsTheFullScreenWhoseHeartMakesTheVideoAFavourite()
        {
            using (var server = new ContentServerProcess())
            using (var app = new AppSession(server.Port, AppSession.NewDataHome()))
            {
                app.WaitFor("Festival highlights");
                app.Do("tap City marathon", "[video Playing");
                // Rotating hides the description and shows the controls with the heart. Rotating
                // back restores the description and removes every favourites_ image.
                Assert.DoesNotContain("Runners at dawn", app.Do("rotate", "favorites_inactive"));
                app.Do("tap video_controls/favorites_inactive.png", "favorites_active");
                Assert.DoesNotContain("favorites_", app.Do("rotate", "Runners at dawn"));

                app.Do("back", "Festival highlights");
                app.Do("tap menu_icon.png", "close_side_menu.png");
                app.Do("tap Favourites", "FavoritesPage");
                // The favourite set in full screen must then be listed on the Favourites page.
                Assert.Contains("\"City marathon\"", app.Poll("City marathon"));
                Assert.True(app.Quit());
            }
        }
    }
}
