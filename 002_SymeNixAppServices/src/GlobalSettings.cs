/*
 * Fills the shared app settings at start-up and pairs JSON type names with model and command
 * classes. The constructor publishes the object through the static Instance. Init then sets
 * server, client, device and cache values, builds crash-reporting and second-screen settings, and
 * picks the client type from platform and idiom. Next it blocks on a location lookup for the
 * nation, initialises licences, and registers names with ClassNameConverter and CommandConverter.
 * Init's steps run in order. On a platform other than iOS or Android it throws at the client-type
 * switch, so the nation, licence and name steps after it never run.
 */
using SymeNix.AppServices.Models;
using SymeNix.AppServices.Models.Commands;
using VelbeNo.Client.Converters;
using VelbeNo.Client.Managers;
using VelbeNo.Client.Models;
using VelbeNo.Client.Models.Commands;
using VelbeNo.Client.SecondScreen;
using VelbeNo.Client.Services.Settings;
using VelbeNo.Client.Shared.Data.Types;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace SymeNix.AppServices
{
    public class GlobalSettings : SettingsServiceBase
    {
        /// <summary>
        /// Each newly constructed GlobalSettings replaces this value; only the constructor sets it.
        /// </summary>
        public static GlobalSettings Instance
        {
            get;
            private set;
        }

        /// <summary>
        /// The location service that Init asks for the nation. It is static because Init runs in the
        /// App's constructor, before anything can reach the instance.
        /// </summary>
        public static string LocationServiceUrl { get; set; } = "https://locations.example/Api/Locations";

        public GlobalSettings()
        {
            Instance = this;
        }

        public void Init()
        {
            ServerHost = "media-app.example";
            ServerFolder = "Mobile_V6";
            AppName = "MelmeVex";
            // Only an empty code is replaced by the default; a code already stored is kept.
            if (CountryCode == "")
            {
                CountryCode = "DE-DE";
            }
            ClientVersion = "6.00.00";
            TestMode = true;
            DeviceModel = DeviceInfo.Model;
            // Keeps letters, digits, spaces, underscores and hyphens, then turns spaces into
            // underscores. For example, "Pixel 4a (5G)" becomes "Pixel 4a 5G" and then
            // "Pixel_4a_5G".
            DeviceModel = Regex.Replace(DeviceModel, @"[^0-9A-Za-z _-]", "");
            DeviceModel = DeviceModel.Replace(" ", "_");
            OSVersion = DeviceInfo.VersionString;
            double width = DeviceDisplay.MainDisplayInfo.Width;
            double height = DeviceDisplay.MainDisplayInfo.Height;
            // A display 1080 pixels wide and 2340 high gives "1080x2340".
            Resolution = $"{width}x{height}";

            // TimeSpan(14, 0, 0, 0) is 14 days; TimeSpan(2, 0, 0) on the next line is 2 hours.
            ImageCache = new TimeSpan(14, 0, 0, 0);
            ServicesCache = new TimeSpan(2, 0, 0);
            AppCenterSettings = new AppCenterSettings
            {
                AndroidAppSecret = "<android-app-center-secret>",
                iOSAppSecret = "<ios-app-center-secret>"
            };
            SecondScreenSettings = CreateSecondScreenSettings();

            // On each platform a tablet idiom gets the tablet client type, and every other idiom,
            // phone included, gets the phone type. Any other platform throws here.
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    if (Device.Idiom != TargetIdiom.Tablet)
                        ClientType = ClientType.AppleIPhone;
                    else
                        ClientType = ClientType.AppleIPad;
                    break;
                case Device.Android:
                    if (Device.Idiom != TargetIdiom.Tablet)
                        ClientType = ClientType.AndroidPhone;
                    else
                        ClientType = ClientType.AndroidTablet;
                    break;
                default:
                    throw new Exception("Unknow Device or Form Factor");
            }
            // Waits for the whole location round trip; see GetNationFromService for the fallbacks.
            Nation = GetNationFromService();

            LicenseManager.InitLicences();

            // Pairs each JSON type name with the class it is read into. The ContentItems list of
            // ValviviaArticleContent is read item by item through ClassNameConverter.
            ClassNameConverter.Register("Menu", typeof(ModelMenu));
            ClassNameConverter.Register("MenuItem", typeof(ModelMenuItem));
            ClassNameConverter.Register("Page", typeof(ModelPage));
            ClassNameConverter.Register("View", typeof(ModelView));
            ClassNameConverter.Register("CustomVideoMenuItem", typeof(CustomVideoMenuItem));
            ClassNameConverter.Register("ValviviaArticleContent", typeof(ValviviaArticleContent));
            ClassNameConverter.Register("ValviviaArticleContentItem", typeof(ValviviaArticleContentItem));
            ClassNameConverter.Register("CustomVideoContentItem", typeof(CustomVideoContentItem));
            ClassNameConverter.Register("CustomVideoContentList", typeof(CustomVideoContentList));
            ClassNameConverter.Register("ValviviaLiveEventContentItem", typeof(ValviviaLiveEventContentItem));

            // The same pairing for commands; the Command properties of the Valvivia items are read
            // through CommandConverter.
            CommandConverter.Register("GoToSectionCommand", typeof(GoToSectionCommand));
            CommandConverter.Register("OpenPageCommand", typeof(OpenPageCommand));
            CommandConverter.Register("LoadDataCommand", typeof(LoadDataCommand));
            CommandConverter.Register("GoHomeCommand", typeof(GoHomeCommand));
            // The full name fixes which Commands namespace's ChangeLanguageCommand is registered,
            // since two imported Commands namespaces are in scope.
            CommandConverter.Register("ChangeLanguageCommand", typeof(SymeNix.AppServices.Models.Commands.ChangeLanguageCommand));
        }

        /// <summary>
        /// Returns the country from the location service, or "DE" in three cases: there is no
        /// internet access, the request or parsing throws, or the reply has no country. The GET is
        /// synchronous, so the caller waits until it ends.
        /// </summary>
        private string GetNationFromService()
        {
            string nation = "DE";
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                return nation;

            WebResponse response = null;
            StreamReader reader = null;
            try
            {
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(LocationServiceUrl);
                httpWebRequest.Method = "GET";
                response = httpWebRequest.GetResponse();

                // Copies the body into memory and rewinds it to position 0, so the reader starts
                // at the first byte.
                MemoryStream memoryStream = new MemoryStream();
                response.GetResponseStream().CopyTo(memoryStream);
                memoryStream.Position = 0;

                LocationResult result = null;
                using (reader = new StreamReader(memoryStream))
                {
                    result = JsonConvert.DeserializeObject<LocationResult>(reader.ReadToEnd());
                }
                
                // A null result or an empty Country leaves "DE" in place.
                if (result != null && !string.IsNullOrEmpty(result.Country))
                {
                    nation = result.Country;
                }

            }
            catch (Exception ex)
            {
                // Reports the error to crash tracking and swallows it, so the default nation is
                // returned.
                Crashes.TrackError(ex);
            }
            finally
            {
                // Runs even when an exception cuts the try short, closing whatever had been
                // opened.
                if (reader != null)
                    reader.Close();
                if (response != null)
                    response.Close();
            }

            return nation;
        }

        /// <summary>
        /// Builds the second-screen configuration: application and store identifiers for three TV
        /// targets, plus the hub address and hub name for the SignalR connection.
        /// </summary>
        private VelbeNo.Client.SecondScreen.SecondScreenSettings CreateSecondScreenSettings()
        {
            
            return new VelbeNo.Client.SecondScreen.SecondScreenSettings
            { 
                SamsungSettings = new VelbeNo.Client.SecondScreen.SamsungSettings
                {
                    ApplicationId = "<samsung-application-id>",
                    StoreId = "<samsung-store-id>",
                    ChannelId = "<samsung-channel-id>"
                },
                FireTVSettings = new VelbeNo.Client.SecondScreen.FireTVSettings
                { 
                    ApplicationId= "<firetv-application-id>",
                    Asin = "<firetv-asin>"
                },
                LGTVSettings = new VelbeNo.Client.SecondScreen.LGTVSettings
                {
                    ApplicationId = "<lgtv-application-id>",
                },
                SignalRSettings = new VelbeNo.Client.SecondScreen.SignalRSettings
                { 
                    Url = "https://secondscreen.example/SecondScreen/hubs",
                    Hub = "secondScreenHub",
                }
            };
        }
    }
}
