/*
 * Starts the app on a fresh data home and checks the home page: the hero stage and channel rows,
 * the side menu opening and closing, a hero swipe, a refused rotation and a slide's play image
 * opening its video.
 */
using Xunit;

namespace MelmeVex.Tests
{
    public class HomeTests
    {
        [Fact]
        public void HomeShowsHeroStageAndChannelRowsAndTheSideMenuOpensAndCloses()
        {
            using (var server = new ContentServerProcess())
            using (var app = new AppSession(server.Port, AppSession.NewDataHome()))
            {
                var home = app.WaitFor("Festival highlights");
                Assert.Contains("\"The new series\"", home);
                Assert.Contains("- \"Sport\"", home);

                // The menu counts as open once its close image is shown.
                var menu = app.Do("tap menu_icon.png", "close_side_menu.png");
                Assert.Contains("- \"Channels\"", menu);
                Assert.Contains("- \"Settings\"", menu);

                Assert.DoesNotContain("- \"Channels\"", app.Do("tap close_side_menu.png", "menu_icon.png"));
                // Quitting first lets the test read the server's analytics lines after the app has
                // ended.
                Assert.True(app.Quit());
                // The nation found for loopback in the location table, not the fallback "DE".
                Assert.Contains(server.Output, line => line.StartsWith("analytics: ApplicationOpen") && line.EndsWith(" Nation=AT"));
            }
        }

        [Fact]
        public void SwipeShowsTheNextHeroSlideWhosePlayImageOpensItsVideo()
        {
            using (var server = new ContentServerProcess())
            using (var app = new AppSession(server.Port, AppSession.NewDataHome()))
            {
                app.WaitFor("Festival highlights");
                // The phone's home page keeps the screen in portrait.
                app.Do("rotate", "refused");
                // Swiping the "Launch event" slide shows the next slide, whose large play image is
                // awaited.
                var slide = app.Do("swipe \"Launch event\"", "video-play-large-2x.png");
                Assert.DoesNotContain("\"Launch event\"", slide);
                Assert.Contains("\"3:25\"", slide);

                // The large play image opens the slide's video, shown playing with its media path.
                Assert.Contains("/media/v1001/", app.Do("tap video-play-large-2x.png", "[video Playing"));
                Assert.Contains("== MainPage", app.Do("back", "Festival highlights"));
                Assert.True(app.Quit());
            }
        }
    }
}
