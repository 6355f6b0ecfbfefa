/*
 * Checks the pages reached from the side menu, each test on its own server and data home. Open
 * taps the menu icon and then an entry, returning the dump of the page that follows. Rows keeps
 * the dump's list lines and Titles takes the last quoted text of each, so results can be compared
 * as lists. Favourites are set through the video page and read back in a tablet-layout app.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace MelmeVex.Tests
{
    /// <summary>
    /// The pages the side menu opens: channels, models, favourites, search.
    /// </summary>
    public class PagesTests
    {
        /// <summary>
        /// Needs the menu image on the current page; the menu is open once its close image shows.
        /// </summary>
        private static string Open(AppSession app, string entry, string expected)
        {
            app.Do("tap menu_icon.png", "close_side_menu.png");
            return app.Do("tap " + entry, expected);
        }

        [Fact]
        public void ChannelsListTheirTilesATileOpensItsVideoAgainTheLogoLeadsHomeAndRefreshAsksTheServer()
        {
            using (var server = new ContentServerProcess())
            using (var app = new AppSession(server.Port, AppSession.NewDataHome()))
            {
                app.WaitFor("Festival highlights");
                var channels = Open(app, "Channels", "Festival highlights");
                // The page dump lists the navigation stack when pages are pushed over MainPage.
                Assert.Contains("(stack: MainPage > ChannelsPage)", channels);
                Assert.Contains("\"Training camp\"", channels);

                Assert.Contains("/media/v2002/", app.Do("tap City marathon", "[video Playing"));
                // Back returns to the channels page the video was opened from.
                app.Do("back", "ChannelsPage");
                Assert.Contains("/media/v3003/", app.Do("tap Festival highlights", "[video Playing"));
                // The logo leads home and the stack line disappears.
                Assert.DoesNotContain("(stack:", app.Do("tap symenix_logo.png", "== MainPage"));

                // The channels are cached; a pull to refresh reads them from the server, which is gone.
                Open(app, "Channels", "Festival highlights");
                // The channels page was opened from cache before the server was stopped, so only
                // the refresh reaches the network.
                server.Dispose();
                Assert.Contains("INTERNET CONNECTION LOST", app.Do("refresh", "!! alert"));
            }
        }

        [Fact]
        public void ModelsShowTheFirstModelAndAPickShowsThatModelsVideos()
        {
            using (var server = new ContentServerProcess())
            using (var app = new AppSession(server.Port, AppSession.NewDataHome()))
            {
                app.WaitFor("Festival highlights");
                Assert.Contains("\"Model A first look\"", Open(app, "Models", "Model A first look"));
                // On the phone the models list opens from the down button.
                Assert.Contains("\"Model C\"", app.Do("tap down_btn.png", "#modelsListPhone"));
                var picked = app.Do("tap Model B", "Model B in the city");
                // Picking a model closes the list and replaces the first model's videos.
                Assert.DoesNotContain("#modelsListPhone", picked);
                Assert.DoesNotContain("Model A first look", picked);
            }
        }

        [Fact]
        public void ModelsOnATabletListTheModelsBesideTheVideos()
        {
            using (var server = new ContentServerProcess())
            using (var app = new AppSession(server.Port, AppSession.NewDataHome(), "--tablet"))
            {
                app.WaitFor("Festival highlights");
                var models = app.Do("tap Models", "Model A first look");
                Assert.Contains("\"Model C\"", models);
                Assert.Contains("Model B in the city", app.Do("tap Model B", "Model B in the city"));
            }
        }

        [Fact]
        public void FavouritesShowTheStoredVideosAndTheNoFavouritesText()
        {
            using (var server = new ContentServerProcess())
            using (var app = new AppSession(server.Port, AppSession.NewDataHome(), "--tablet"))
            {
                app.WaitFor("Festival highlights");
                Assert.Contains("keine Favoriten", Open(app, "Favourites", "FavoritesPage"));
                // For each title: go home, open its video and switch its favourite image from
                // inactive to active.
                foreach (var title in new[] { "The new series", "Training camp" })
                {
                    app.Do("tap symenix_logo.png", "Festival highlights");
                    app.Do("tap " + title, "favorites_inactive");
                    app.Do("tap video_controls/favorites_inactive.png", "favorites_active");
                }
                app.Do("tap symenix_logo.png", "Festival highlights");
                Open(app, "Favourites", "FavoritesPage");
                // The favourites load after the page appears, so Poll re-shows it until the second
                // title is there.
                var both = app.Poll("Training camp");
                Assert.Contains("\"The new series\"", both);

                app.Do("tap The new series", "favorites_active");
                app.Do("tap video_controls/favorites_active.png", "favorites_inactive");
                app.Do("back", "FavoritesPage");
                // Poll with absent waits until the removed video has left the list.
                Assert.Contains("Training camp", app.Poll("Training camp", absent: "The new series"));
            }
        }

        [Fact]
        public void SearchShowsTheFoundVideosAndAnEmptyEntrySearchesNothing()
        {
            using (var server = new ContentServerProcess())
            using (var app = new AppSession(server.Port, AppSession.NewDataHome()))
            {
                app.WaitFor("Festival highlights");
                var empty = Open(app, "Search", "SearchPage");
                // Tapping search with an empty entry leaves the rows as they were.
                Assert.Equal(Rows(empty), Rows(app.Do("tap search.png", "SearchPage")));

                var found = app.Do("type \"Search in this section\" FESTIVAL", "RESULTS FESTIVAL");
                // Both matches, in this order, for an upper-case query.
                Assert.Equal(new[] { "Summer festival", "Festival highlights" }, Titles(found));
                Assert.Empty(Titles(app.Do("type \"Search in this section\" zzz", "RESULTS zzz")));
                // Tapping search again with the last entry keeps a results heading.
                Assert.Contains("\"RESULTS", app.Do("tap search.png", "SearchPage"));

                app.Do("type \"Search in this section\" festival", "Festival highlights");
                Assert.Contains("/media/v3003/", app.Do("tap Festival highlights", "[video Playing"));
            }
        }

        private static string[] Rows(string page) =>
            page.Split('\n').Where(line => line.TrimStart().StartsWith("- ")).ToArray();

        /// <summary>
        /// Example: a row ending in "Summer festival" in quotes gives Summer festival; a row not
        /// ending in a quote gives an empty string.
        /// </summary>
        private static string[] Titles(string page) =>
            Rows(page).Select(row => Regex.Match(row, "\"([^\"]*)\"$").Groups[1].Value).ToArray();
    }
}
