/*
 * Records app and second-screen usage events through AnalyticsService when the user's analytics
 * preference allows. The constructor loads that preference, seeding it as enabled on first run,
 * and every logging method checks it first. When analytics is off, calls do nothing and the
 * stopwatches are left alone. Each event passes an event name plus positional values to
 * WriteAnalytics, and any exception goes to Crashes.TrackError instead of propagating. Two
 * stopwatches time the app from ApplicationOpen to ApplicationClose and the connection from
 * SecondScreenConnect to SecondScreenDisconnect, sent in whole seconds.
 */
using VelbeNo.Client.Services.Analytics;
using VelbeNo.Client.Shared.Data.Types;
using Microsoft.AppCenter.Crashes;
using System;
using System.Diagnostics;
using Xamarin.Essentials;

namespace VelbeNo.Client.Managers
{
    
    /// <summary>
    /// Manager class for Analytics
    /// </summary>
    public class AnalyticsManager
    {
        /// <summary>
        /// Shared instance; the constructor is still public, and any further instance reads the
        /// preference itself and keeps its own stopwatches.
        /// </summary>
        public static AnalyticsManager Instance = new AnalyticsManager();
        
        /// <summary>
        /// Checked first by every logging method; set by the constructor and
        /// IsAnalyticsEnabledChanged.
        /// </summary>
        private bool IsAnalyticsEnabled { get; set; }
        /// <summary>
        /// Null until ApplicationOpen or an enable switch creates it; ApplicationClose resets it to
        /// zero after each report.
        /// </summary>
        private Stopwatch appRunTimer;
        private AnalyticsService analyticsService;

        /// <summary>
        /// Constructor
        /// </summary>
        public AnalyticsManager()
        {
            analyticsService = new AnalyticsService();

            // First run: there is no stored preference, so analytics starts enabled and that
            // choice is saved so later starts read the same value.
            if (!Preferences.ContainsKey("IsAnalyticsEnabled"))
            {
                IsAnalyticsEnabled = true;
                Preferences.Set("IsAnalyticsEnabled", IsAnalyticsEnabled);
                return;
            }

            // The fallback true is not reached in practice, since the branch above makes sure the
            // key exists.
            IsAnalyticsEnabled = Preferences.Get("IsAnalyticsEnabled", true);
        }

        public void IsAnalyticsEnabledChanged(bool enabled)
        {
            // Turning analytics off persists the choice but leaves any running stopwatch running.
            Preferences.Set("IsAnalyticsEnabled", enabled);
            IsAnalyticsEnabled = enabled;
            // Switched on at run time, the run time counts from now, as it does from a start.
            if (enabled && appRunTimer?.IsRunning != true)
            {
                appRunTimer = Stopwatch.StartNew();
            }
        }

        /// <summary>
        /// Log app open
        /// </summary>
        public void ApplicationOpen()
        {
            if (IsAnalyticsEnabled)
            {
                if (appRunTimer == null)
                {
                    appRunTimer = new Stopwatch();
                }

                // Start resumes without clearing, so a second ApplicationOpen before a close keeps
                // counting from the first.
                appRunTimer.Start();
                try
                {
                    analyticsService.WriteAnalytics("ApplicationOpen");
                }
                catch (Exception ex)
                {
                    // Failures in sending are recorded as handled errors and not rethrown, so the
                    // caller continues.
                    Crashes.TrackError(ex);
                }
            }
        }

        /// <summary>
        /// Log app close
        /// </summary>
        public void ApplicationClose()
        {
            // Runs only while enabled, so a close with analytics off leaves the run timer as it
            // was.
            if (IsAnalyticsEnabled)
            {
                // The stopwatch was started by ApplicationOpen or by switching analytics on.
                appRunTimer.Stop();
                var timespan = appRunTimer.Elapsed;
                try
                {
                    // The duration goes in the sixth value slot, the one ItemShow uses for length;
                    // the cast drops the fraction, e.g. 95.9 s is sent as 95.
                    analyticsService.WriteAnalytics("ApplicationClose", null, null, null, null, (int)timespan.TotalSeconds);
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
                // Clearing here makes the next ApplicationOpen count from zero.
                appRunTimer.Reset();
            }
        }

        /// <summary>
        /// Log gallery, video, livestream, player show
        /// </summary>
        /// <param name="title"></param>
        /// <param name="id"></param>
        /// <param name="length"></param>
        public void ItemShow(string title, string id, int length)
        {
            if (IsAnalyticsEnabled)
            {
                try
                {
                    // Layout: title, id, empty fourth and fifth slots, length sixth.
                    analyticsService.WriteAnalytics("ItemShow", title, id, null, null, length);
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
            }
        }

        /// <summary>
        /// Log gallery, video, livestream, player close
        /// </summary>
        /// <param name="title"></param>
        /// <param name="id"></param>
        /// <param name="length"></param>
        /// <param name="playtime"></param>
        public void ItemClose(string title, string id, int length, int playtime)
        {
            if (IsAnalyticsEnabled)
            {
                try
                {
                    // Same layout as ItemShow, with playtime in the fifth slot.
                    analyticsService.WriteAnalytics("ItemClose", title, id, null, playtime, length);
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
            }
        }

        public void LiveStreamShow(string title, string id, int length)
        {
            if (IsAnalyticsEnabled)
            {
                try
                {
                    // Same value layout as ItemShow; only the event name differs.
                    analyticsService.WriteAnalytics("LiveStreamShow", title, id, null, null, length);
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
            }
        }

        /// <summary>
        /// Log gallery, video, livestream, player close
        /// </summary>
        /// <param name="title"></param>
        /// <param name="id"></param>
        /// <param name="length"></param>
        /// <param name="playtime"></param>
        public void LiveStreamClose(string title, string id, int length, int playtime)
        {
            if (IsAnalyticsEnabled)
            {
                try
                {
                    // Same value layout as ItemClose, under a livestream event name.
                    analyticsService.WriteAnalytics("LiveStreamClose", title, id, null, playtime, length);
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
            }
        }

        #region 2nd Screen

        /// <summary>
        /// Log 2nd Screen discover devices
        /// </summary>
        /// <param name="count"></param>
        public void SecondScreenDiscoverDevices(int count)
        {
            if (IsAnalyticsEnabled)
            {
                try
                {
                    // The device count travels as text in the slot where item events put the id.
                    analyticsService.WriteAnalytics("2ndSDiscoverDevices", null, count.ToString());
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
            }
        }

        /// <summary>
        /// Log 2nd Screen connect
        /// </summary>
        public void SecondScreenConnect(ClientType clientType)
        {
            if (IsAnalyticsEnabled)
            {
                // Created on the first logged connect and kept for the manager's lifetime.
                if (secondScreenConnectedTimer == null)
                {
                    secondScreenConnectedTimer = new Stopwatch();
                }

                // Starts or resumes the connection timer; a repeated connect without a disconnect
                // keeps accumulating.
                secondScreenConnectedTimer.Start();
                try
                {
                    // The client type is sent by its enum name in the seventh slot.
                    analyticsService.WriteAnalytics("2ndSConnect", null, null, null, null, null, clientType.ToString());
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
            }
        }

        /// <summary>
        /// Log 2nd Screen installs the TV App
        /// </summary>
        /// <param name="clientType"></param>
        /// <param name="success"></param>
        public void SecondScreenInstallTV(ClientType clientType, bool success)
        {
            if (IsAnalyticsEnabled)
            {
                try
                {
                    // Convert.ToInt32 turns the success flag into 1 or 0, sent as text in the
                    // eighth slot.
                    analyticsService.WriteAnalytics("2ndSInstallTV", null, null, null, null, null, clientType.ToString(), Convert.ToInt32(success).ToString());
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
            }
        }

        /// <summary>
        /// Log 2nd Screen item show
        /// </summary>
        public void SecondScreenItemShow(ClientType clientType, string title, string id, int length)
        {
            if (IsAnalyticsEnabled)
            {
                try
                {
                    // Combines the item layout with the client type in the seventh slot.
                    analyticsService.WriteAnalytics("2ndSItemShow", title, id, null, null, length, clientType.ToString());
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
            }
        }

        /// <summary>
        /// Log 2nd Screen item added to playlist
        /// </summary>
        public void SecondScreenAddPlaylist(string title, string id)
        {
            if (IsAnalyticsEnabled)
            {
                try
                {
                    // Only title and id are passed.
                    analyticsService.WriteAnalytics("2ndSAddPlaylist", title, id);
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
            }
        }

        public void SecondScreenRemovePlaylist(string title, string id)
        {
            if (IsAnalyticsEnabled)
            {
                try
                {
                    // Mirrors SecondScreenAddPlaylist with its own event name.
                    analyticsService.WriteAnalytics("2ndSRemovePlaylist", title, id);
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
            }
        }

        /// <summary>
        /// Log 2nd Screen disconnect
        /// </summary>
        public void SecondScreenDisconnect(ClientType clientType)
        {
            if (IsAnalyticsEnabled)
            {
                // Without an earlier logged connect, e.g. analytics switched on after connecting,
                // the stopwatch is created here and the connection counts 0 s.
                if (secondScreenConnectedTimer == null)
                {
                    secondScreenConnectedTimer = new Stopwatch();
                }

                secondScreenConnectedTimer.Stop();
                var timespan = secondScreenConnectedTimer.Elapsed;
                try
                {
                    // Connected time in whole seconds, e.g. 61.4 s becomes 61, goes in the sixth
                    // slot with the client type seventh.
                    analyticsService.WriteAnalytics("2ndSDisconnect", null, null, null, null, (int)timespan.TotalSeconds, clientType.ToString());
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
                // Reset so the next connect times a fresh connection.
                secondScreenConnectedTimer.Reset();
            }
        }
        /// <summary>
        /// Created lazily in SecondScreenConnect (or SecondScreenDisconnect) and reset on every
        /// disconnect.
        /// </summary>
        private Stopwatch secondScreenConnectedTimer;

        #endregion
    }
}
