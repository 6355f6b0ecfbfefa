/*
 * Runs the headless app as a child process against a content server child process and drives it
 * with typed commands, reading back the shown page dump. Each test starts its own server and a
 * fresh data home, so no settings or cache carry over between tests. Lifecycle events are typed as
 * commands (push, sleep, resume, alert), and the server's output is searched for analytics lines
 * once the app has quit.
 */
using Xunit;

namespace MelmeVex.Tests
{
    /// <summary>
    /// Push notifications, sleep/resume and the error dialog.
    /// </summary>
    public class AppLifecycleTests
    {
        [Fact]
        public void PushedVideoOpensOverThePageAndBackLeadsToAFreshHome()
        {
            using (var server = new ContentServerProcess())
            using (var app = new AppSession(server.Port, AppSession.NewDataHome()))
            {
                app.WaitFor("Festival highlights");
                app.Do("tap menu_icon.png", "close_side_menu.png");
                app.Do("tap Channels", "ChannelsPage");
                // Only the page header "== " is awaited because the pushed video's details load
                // after the page appears; Poll re-shows the page until they do.
                app.Do("push PlayVideo v2001", "== ");
                var video = app.Poll("/media/v2001/");
                Assert.Contains("\"Cup final highlights\"", video);
                var home = app.Do("back", "== MainPage");
                // Back from the pushed video lands on a fresh MainPage, not on the ChannelsPage it
                // was pushed over.
                Assert.DoesNotContain("ChannelsPage", home);
                Assert.Contains("Festival highlights", app.Poll("Festival highlights"));
            }
        }

        [Fact]
        public void PushedLivestreamOpensTheLivePageOnlyWhileTheEventIsLive()
        {
            // With the event 300 seconds away the stream is not live yet, so the push leaves the
            // app on MainPage.
            using (var server = new ContentServerProcess(eventInSeconds: 300))
            using (var app = new AppSession(server.Port, AppSession.NewDataHome()))
            {
                app.WaitFor("Festival highlights");
                Assert.DoesNotContain("LivePage", app.Do("push PlayLivestream live42", "== MainPage"));
            }
            // A second server whose event starts at once, so the same push opens the LivePage.
            using (var server = new ContentServerProcess(eventInSeconds: 0))
            using (var app = new AppSession(server.Port, AppSession.NewDataHome()))
            {
                app.WaitFor("Festival highlights");
                app.Do("push PlayLivestream live42", "== ");
                Assert.Contains("/live/live42/", app.Poll("LivePage"));
            }
        }

        [Fact]
        public void SleepPausesThePlayingVideoAndResumeBringsItsPageBack()
        {
            using (var server = new ContentServerProcess())
            using (var app = new AppSession(server.Port, AppSession.NewDataHome()))
            {
                app.WaitFor("Festival highlights");
                app.Do("tap The new series", "[video Playing");
                Assert.Contains("[video Paused", app.Do("sleep", "VideoPage"));
                var resumed = app.Do("resume", "VideoPage");
                Assert.Contains("video-play.png", resumed);
                Assert.True(app.Quit());
                Assert.Contains(server.Output, line => line.StartsWith("analytics: ApplicationClose"));
                // The test expects two ApplicationOpen lines: one from the start and one from the
                // resume.
                Assert.Equal(2, server.Output.FindAll(line => line.StartsWith("analytics: ApplicationOpen")).Count);
            }
        }

        [Fact]
        public void ErrorDialogRetriesOnceTheServerIsBackAndClosesTheApp()
        {
            // Nothing listens on this port yet, so the app's first load fails and shows the
            // connection alert.
            var port = LoopbackServer.FreePort();
            using (var app = new AppSession(port, AppSession.NewDataHome()))
            {
                Assert.Contains("INTERNET CONNECTION LOST", app.WaitFor("!! alert"));
                // The server takes the port the app already uses, so Retry reaches it; leaving the
                // block stops it again.
                using (new ContentServerProcess(port: port))
                {
                    app.Do("alert Retry", "== ");
                    Assert.Contains("Festival highlights", app.Poll("Festival highlights"));
                }
                app.Do("tap menu_icon.png", "close_side_menu.png");
                // The server is gone by now, so opening Channels shows the alert again.
                app.Do("tap Channels", "!! alert");
                app.Do("alert Close App", "");
                Assert.True(app.Ended());
            }
        }
    }
}
