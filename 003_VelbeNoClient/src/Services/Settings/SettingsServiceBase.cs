/*
 * Keeps client configuration: server address parts, app and device details, cache durations and
 * nested settings objects are plain in-memory properties, while CountryCode, DeviceId, Nation and
 * Favorites persist in Xamarin.Essentials Preferences. All persisted access goes through the
 * AddOrUpdateValue and GetValueOrDefault overloads, which funnel into two private generic methods
 * that store values as JSON text and parse them back.
 */
using VelbeNo.Client.SecondScreen;
using VelbeNo.Client.Shared.Data.Types;
using MonkeyCache.FileStore;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;

namespace VelbeNo.Client.Services.Settings
{
    public class SettingsServiceBase
    {
        private const string countryCodeKey = "CountryCode";
        private const string deviceIdKey = "DeviceId";
        private const string nationKey = "Nation";
        private const string favoriteKey = "Favorites";

        /// <summary>
        /// Each constructor call overwrites this, so it refers to the most recently built instance.
        /// </summary>
        internal static SettingsServiceBase InternalInstance { get; private set; }

        private readonly string countryCodeDefault = "EN-US";
        /// <summary>
        /// A new Guid per instance; DeviceId saves it on first read, after which the stored id wins
        /// over any later instance's Guid.
        /// </summary>
        private readonly string deviceIdDefault = Guid.NewGuid().ToString();
        private readonly string nationDefault = "DE";
        private readonly List<string> favoriteDefault = new List<string>();

        public SettingsServiceBase()
        {
            InternalInstance = this;

            // Gives MonkeyCache's Barrel store the app package name as its ApplicationId.
            Barrel.ApplicationId = AppInfo.PackageName;

            ServerSchemeName = "https";

        }

        #region Server

        public int? ServerPort { get; set; }

        public string ServerHost { get; set; }

        public string ServerFolder { get; set; }


        public string ServerSchemeName { get; set; }
        #endregion


        #region Application
        public string AppName { get; set; }

        public ClientType ClientType { get; set; }

        public bool TestMode { get; set; }
        #endregion

        public string ClientVersion { get; set; }

        public string DeviceModel { get; set; }

        public string OSVersion { get; set; }

        public string Resolution { get; set; }

        public TimeSpan ImageCache { get; set; }

        public TimeSpan ServicesCache { get; set; }

        public AppCenterSettings AppCenterSettings { get; set; }

        public SecondScreenSettings SecondScreenSettings { get; set; }

        public string CountryCode
        {
            // The EN-US fallback is returned without being saved, unlike DeviceId and Nation, so
            // the key stays absent until a caller sets it.
            get { return GetValueOrDefault(countryCodeKey, countryCodeDefault); }
            set { AddOrUpdateValue(countryCodeKey, value); }
        }

        public string DeviceId
        {
            get
            {
                // A null fallback tells a missing key apart from a stored id; the first read then
                // saves deviceIdDefault so every later read returns the same value.
                var value = GetValueOrDefault(deviceIdKey, (string)null);
                if (value is null)
                {
                    AddOrUpdateValue(deviceIdKey, deviceIdDefault);
                    value = deviceIdDefault;
                }

                return value;
            }
            set { AddOrUpdateValue(deviceIdKey, value); }
        } 

        public string Nation
        {
            get 
            {
                var value = GetValueOrDefault(nationKey, (string)null);

                if (value is null)
                {
                    AddOrUpdateValue(nationKey, nationDefault);
                    value = nationDefault;
                }

                return value;
            }
            set { AddOrUpdateValue(nationKey, value); }
        }

        public List<string> Favorites
        {
            get
            {
                // The first read saves and returns the favoriteDefault instance; later reads
                // deserialize a new list, so edits to a returned list persist only when the list
                // is assigned back through the setter.
                var value = GetValueOrDefault<List<string>>(favoriteKey, null);

                if (value is null)
                {
                    AddOrUpdateValue(favoriteKey, favoriteDefault);
                    value = favoriteDefault;
                }

                return value;
            }
            set { AddOrUpdateValue(favoriteKey, value); }
        }

        /// <summary>
        /// The bool and string overloads only fix overload choice; all three end in the same
        /// generic method.
        /// </summary>
        public void AddOrUpdateValue(string key, bool value) => AddOrUpdateValueInternal(key, value);

        public void AddOrUpdateValue(string key, string value) => AddOrUpdateValueInternal(key, value);

        public void AddOrUpdateValue<T>(string key, T value) => AddOrUpdateValueInternal(key, value);

        public bool GetValueOrDefault(string key, bool defaultValue) => GetValueOrDefaultInternal(key, defaultValue);

        public string GetValueOrDefault(string key, string defaultValue) => GetValueOrDefaultInternal(key, defaultValue);

        public T GetValueOrDefault<T>(string key, T defaultValue) => GetValueOrDefaultInternal(key, defaultValue);

        #region private-methods
        private void AddOrUpdateValueInternal<T>(string key, T value)
        {
            if (value is null)
                Remove(key);

            // Values are kept as JSON text, so the string DE is stored with its quotes and true is
            // stored as true.
            Preferences.Set(key, JsonConvert.SerializeObject(value));
        }
        private T GetValueOrDefaultInternal<T>(string key, T defaultValue = default)
        {
            object value = null;
            // Yields defaultValue when the key is missing, its text is empty, or the JSON parses
            // to null; text that is not valid JSON for T makes Json.NET throw.
            if (Preferences.ContainsKey(key))
            {
                var setting = Preferences.Get(key, null);
                if (!string.IsNullOrEmpty(setting))
                    value = JsonConvert.DeserializeObject<T>(setting);
            }

            return value is null ? defaultValue : (T)value;
        }
        private void Remove(string key)
        {
            if (Preferences.ContainsKey(key))
                Preferences.Remove(key);
        }
        #endregion
    }
}
