/*
 * Checks settings through the app: two runs share one data home to show that switches and the
 * language survive a restart, and the server's analytics lines over both runs show when usage
 * statistics are sent. It also opens a legal article and the licence list.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace MelmeVex.Tests
{
    /// <summary>
    /// Settings, legal pages, open-source licences and the language.
    /// </summary>
    public class SettingsTests
    {
        /// <summary>
        /// The entry is a parameter because in German the menu shows Einstellungen.
        /// </summary>
        private static string OpenSettings(AppSession app, string entry = "Settings")
        {
            app.Do("tap menu_icon.png", "close_side_menu.png");
            return app.Do("tap " + entry, "SettingsPage");
        }

        [Fact]
        public void SwitchesKeepTheirValuesAcrossARestartAndAnalyticsFollowTheUsageSwitch()
        {
            // One data home for both runs, so the second reads what the first stored.
            var dataHome = AppSession.NewDataHome();
            using (var server = new ContentServerProcess())
            {
                using (var app = new AppSession(server.Port, dataHome))
                {
                    app.WaitFor("Festival highlights");
                    Assert.Contains("Switch \"Usage Statistics\": on", OpenSettings(app));
                    Assert.Contains("Switch \"Usage Statistics\": off", app.Do("tap Usage Statistics", "SettingsPage"));
                    Assert.Contains("Switch \"Send crash reports\": off", app.Do("tap Send crash reports", "SettingsPage"));
                    app.Do("back", "Festival highlights");
                    // Opened with statistics off, so no ItemShow line should follow.
                    app.Do("tap The new series", "[video Playing");
                    Assert.True(app.Quit());
                }
                using (var app = new AppSession(server.Port, dataHome))
                {
                    app.WaitFor("Festival highlights");
                    var settings = OpenSettings(app);
                    Assert.Contains("Switch \"Usage Statistics\": off", settings);
                    Assert.Contains("Switch \"Send crash reports\": off", settings);
                    // Switched on at run time, the statistics count the run as from a start.
                    app.Do("tap Usage Statistics", "SettingsPage");
                    app.Do("sleep", "SettingsPage");
                    app.Do("resume", "SettingsPage");
                    Assert.True(app.Quit());
                }
                // The test expects one open from the first run's start, while statistics were
                // still on, and one from the second run's resume; only the second run, which ends
                // with statistics on, sends a close.
                Assert.Equal(2, server.Output.FindAll(line => line.StartsWith("analytics: ApplicationOpen")).Count);
                Assert.Single(server.Output, line => line.StartsWith("analytics: ApplicationClose"));
                Assert.DoesNotContain(server.Output, line => line.StartsWith("analytics: ItemShow"));
            }
        }

        [Fact]
        public void LegalEntryShowsItsArticleAndTheLicencesListEachPackageOnce()
        {
            using (var server = new ContentServerProcess())
            using (var app = new AppSession(server.Port, AppSession.NewDataHome()))
            {
                app.WaitFor("Festival highlights");
                OpenSettings(app);
                // Imprint opens the legal page with its article text.
                var article = app.Do("tap Imprint", "LegalPage");
                Assert.Contains("\"Provider information\"", article);
                Assert.Contains("Sample Street 1", article);

                app.Do("back", "SettingsPage");
                var licences = app.Do("tap Open Source License", "OpenSourceLicensePage");
                // A single match for each name means each package is listed once.
                Assert.Single(Regex.Matches(licences, "\"Xamarin.Essentials\""));
                Assert.Single(Regex.Matches(licences, "\"Newtonsoft.Json\""));
                Assert.Contains("\"Plugin.MediaManager\"", licences);
            }
        }

        [Fact]
        public void GermanShowsGermanTextsAndContentAndStaysOnTheNextStart()
        {
            // Shared by both runs so the chosen language is stored for the second.
            var dataHome = AppSession.NewDataHome();
            using (var server = new ContentServerProcess())
            {
                using (var app = new AppSession(server.Port, dataHome))
                {
                    app.WaitFor("Festival highlights");
                    app.Do("tap menu_icon.png", "close_side_menu.png");
                    // Tapping DE reloads texts and content in German.
                    Assert.Contains("\"Nachrichten\"", app.Do("tap DE", "Launch-Event"));
                    Assert.True(app.Quit());
                }
                using (var app = new AppSession(server.Port, dataHome))
                {
                    // The second start comes up in German without switching again.
                    app.WaitFor("Nachrichten");
                    Assert.Contains("Switch \"Nutzungsstatistiken\": on", OpenSettings(app, "Einstellungen"));
                    app.Do("back", "Nachrichten");
                    app.Do("tap menu_icon.png", "close_side_menu.png");
                    Assert.Contains("\"In diesem Bereich suchen\"", app.Do("tap Suche", "SearchPage"));
                    app.Do("tap menu_icon.png", "close_side_menu.png");
                    // EN switches texts and content back to English.
                    Assert.Contains("\"News\"", app.Do("tap EN", "Launch event"));
                    app.Do("tap menu_icon.png", "close_side_menu.png");
                    Assert.Contains("\"Search in this section\"", app.Do("tap Search", "SearchPage"));
                }
            }
        }
    }
}
