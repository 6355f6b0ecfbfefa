/*
 * Checks the hero event slide's countdown against a server whose event starts a few seconds after
 * it does, and that the app survives the countdown ending after the server has gone.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace MelmeVex.Tests
{
    public class LiveEventTests
    {
        [Fact]
        public void HeroEventSlideCountsDownThenOpensTheLivePage()
        {
            using (var server = new ContentServerProcess(eventInSeconds: 8))
            using (var app = new AppSession(server.Port, AppSession.NewDataHome()))
            {
                app.WaitFor("Festival highlights");
                // Poll waits until the countdown labels are rendered before a value is read.
                var first = Seconds(app.Poll("\"Sekunden\""));
                System.Threading.Thread.Sleep(1500);
                // After 1.5 seconds the read value must have gone down.
                Assert.True(Seconds(app.Poll("\"Sekunden\"")) < first);

                // Together with the 1.5 seconds before, this sleep outlasts the server's
                // eight-second event delay.
                System.Threading.Thread.Sleep(8000);
                var live = app.Do("tap Launch event", "LivePage");
                Assert.Contains("[video Playing", live);
                Assert.Contains("/live/live42/", live);
                Assert.Contains("== MainPage", app.Do("back", "Festival highlights"));
                Assert.True(app.Quit());
                // Opening and leaving the live page each send an analytics line carrying the
                // stream id.
                Assert.Contains(server.Output, line => line.StartsWith("analytics: LiveStreamShow") && line.Contains("Id=live42"));
                Assert.Contains(server.Output, line => line.StartsWith("analytics: LiveStreamClose") && line.Contains("Id=live42"));
            }
        }

        [Fact]
        public void CountdownEndingWithTheServerGoneLeavesTheAppRunning()
        {
            using (var server = new ContentServerProcess(eventInSeconds: 4))
            using (var app = new AppSession(server.Port, AppSession.NewDataHome()))
            {
                app.Poll("\"Sekunden\"");
                server.Dispose();
                // The hero stage reload at the end of the countdown fails.
                System.Threading.Thread.Sleep(7000);
                // A true result means the app was still running and then exited with code 0.
                Assert.True(app.Quit());
            }
        }

        /// <summary>The last of the four countdown values (days, hours, minutes, seconds).</summary>
        private static int Seconds(string page) =>
            int.Parse(Regex.Match(page, "\"(\\d+)\"\\s+\"Tage\"").Groups[1].Value);
    }
}
