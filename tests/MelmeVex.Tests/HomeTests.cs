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

                var menu = app.Do("tap menu_icon.png", "close_side_menu.png");
                Assert.Contains("- \"Channels\"", menu);
                Assert.Contains("- \"Settings\"", menu);

                Assert.DoesNotContain("- \"Channels\"", app.Do("tap close_side_menu.png", "menu_icon.png"));
                Assert.True(app.Quit());
            }
        }
    }
}
