// Stand-in for MonkeyCache.FileStore: a file store of JSON entries with an expiry, one folder per
// Barrel.ApplicationId under the user's local application data.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace MonkeyCache.FileStore
{
    public class Barrel
    {
        private static Barrel current;

        public static string ApplicationId { get; set; }

        public static Barrel Current => current ?? (current = new Barrel());

        private class Entry
        {
            public DateTime ExpiresUtc { get; set; }
            public string Data { get; set; }
        }

        private string Folder
        {
            get
            {
                var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                    Environment.SpecialFolderOption.Create), ApplicationId ?? "Barrel", "MonkeyCacheFS");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        private string PathOf(string key)
        {
            using (var md5 = MD5.Create())
            {
                return Path.Combine(Folder, Convert.ToHexString(md5.ComputeHash(Encoding.UTF8.GetBytes(key))));
            }
        }

        /// <summary>
        /// This reads the entry file on every call and takes no lock. The library's file store
        /// instead keeps an index of entries in memory and guards it with a lock.
        /// </summary>
        private Entry Read(string key)
        {
            var path = PathOf(key);
            return File.Exists(path) ? JsonConvert.DeserializeObject<Entry>(File.ReadAllText(path)) : null;
        }

        public bool IsExpired(string key)
        {
            var entry = Read(key);
            return entry == null || entry.ExpiresUtc < DateTime.UtcNow;
        }

        public T Get<T>(string key)
        {
            var entry = Read(key);
            if (entry == null)
                return default(T);
            if (typeof(T) == typeof(string))
                return (T)(object)entry.Data;
            return JsonConvert.DeserializeObject<T>(entry.Data);
        }

        public void Add<T>(string key, T data, TimeSpan expireIn)
        {
            var text = data is string s ? s : JsonConvert.SerializeObject(data);
            var entry = new Entry { ExpiresUtc = DateTime.UtcNow.Add(expireIn), Data = text };
            File.WriteAllText(PathOf(key), JsonConvert.SerializeObject(entry));
        }
    }
}
