/*
 * Keeps the current live event for the whole app through the static Instance. Once
 * AppStartSettings is set, GetLiveEvent asks the events service right away and then on a repeating
 * timer. Each answer is stored in LiveEvent for other code to read.
 */
using SymeNix.AppServices.Models;
using SymeNix.AppServices.Services;
using MelmeVex.ViewModels;
using VelbeNo.Client.ViewModels;
using System;
using VelbeNo.Client.Services.Navigation;
using Xamarin.Forms;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
namespace MelmeVex.ViewModels
{
    public class LiveEventManager
    {
        public ValviviaLiveEventContentItem LiveEvent { get; set; }
        public AppStartSettings AppStartSettings { get; set; }
        public static LiveEventManager Instance = new LiveEventManager();
        readonly EventsService EventsService = new EventsService();

        public void GetLiveEvent()
        {
            // Without settings nothing is scheduled; calling again after setting them starts the
            // polling.
            if (AppStartSettings == null)
            {
                return;
            }

            CallLiveEvent();
            // The interval is LiveStreamCounter in milliseconds (TimeSpan's fifth argument), e.g.
            // 30000 polls every 30 seconds. Returning true never stops the timer, and each call to
            // GetLiveEvent starts one more.
            Device.StartTimer(new TimeSpan(0, 0, 0, 0, AppStartSettings.LiveEventSettings.LiveStreamCounter), () =>
            {
                // Settings or URL missing at tick time skips that request but keeps the timer
                // running.
                if(AppStartSettings?.LiveEventSettings?.LiveStreamServiceUrl == null)
                {
                    return true;
                }
                CallLiveEvent();
                return true;
            });
        }
        /// <summary>
        /// A failed request is tracked and leaves LiveEvent at its previous value.
        /// </summary>
        async void CallLiveEvent()
        {
            try
            {
                LiveEvent = await EventsService.VerifyLivestreamAsync(AppStartSettings.LiveEventSettings.LiveStreamServiceUrl.Url);
                Console.WriteLine("### Live Event service called");
                Console.WriteLine("### Live Event:" + JsonConvert.SerializeObject(LiveEvent));
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }
    }
}
