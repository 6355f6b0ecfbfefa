/*
 * Sends GET, POST, PUT and DELETE requests through one shared HttpClient and reads the JSON
 * response text into the requested type with Json.NET. Each public method builds an
 * HttpRequestMessage and hands it to the private string SendAsync. That method adds a bearer
 * header when a token is given and turns failure status codes into exceptions that carry the
 * response body. GetWithCacheAsync goes to the network only when it must, and otherwise answers
 * from the Barrel.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using MonkeyCache.FileStore;
using Newtonsoft.Json;
using VelbeNo.Client.Exceptions;
using VelbeNo.Client.Services.Settings;
using Xamarin.Essentials;

namespace VelbeNo.Client.Services.RequestProviders
{
    /// <summary>
    /// HTTP access to the content server. Responses are JSON and are read with the default
    /// serializer settings; GetWithCacheAsync keeps the response text in the Barrel, keyed by the
    /// full URI, for SettingsServiceBase.ServicesCache.
    /// </summary>
    public class RequestProvider : IRequestProvider
    {
        /// <summary>
        /// Authorization is set on each request message, never on DefaultRequestHeaders, so
        /// concurrent calls through this shared client keep their own credentials.
        /// </summary>
        private static readonly HttpClient httpClient = new HttpClient();

        public async Task<TResult> GetWithCacheAsync<TResult>(string uri, bool forceRefresh = false)
        {
            // Offline, the cached copy is used even when it has expired.
            string json;
            // A request is sent only when online and either forced or the cached entry has
            // expired. The refreshed text then replaces the entry and lives for the ServicesCache
            // span.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet && (forceRefresh || Barrel.Current.IsExpired(uri)))
            {
                // The empty token means cached GETs never carry an Authorization header.
                json = await SendAsync(new HttpRequestMessage(HttpMethod.Get, uri), "").ConfigureAwait(false);
                Barrel.Current.Add(uri, json, SettingsServiceBase.InternalInstance.ServicesCache);
            }
            else
            {
                json = Barrel.Current.Get<string>(uri);
            }
            // If no copy was found, json is null and the caller gets default(TResult) instead of
            // an exception.
            return json == null ? default(TResult) : JsonConvert.DeserializeObject<TResult>(json);
        }

        public Task<TResult> GetAsync<TResult>(string uri, string token = "")
        {
            return SendAsync<TResult>(new HttpRequestMessage(HttpMethod.Get, uri), token);
        }

        public Task<TResult> PostAsync<TResult>(string uri, object data, string token = "", string header = "")
        {
            return SendAsync<TResult>(new HttpRequestMessage(HttpMethod.Post, uri) { Content = JsonBody(data) }, token);
        }

        public Task<TResult> PostAsync<TResult>(string uri, string data, string clientId, string clientSecret)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, uri)
            {
                Content = new StringContent(data, Encoding.UTF8, "application/x-www-form-urlencoded")
            };
            // Basic credentials are the Base64 of "id:secret" in UTF-8. For example, "a" and "b"
            // give "a:b", which encodes to "YTpi". The empty token below keeps SendAsync from
            // replacing this header with a bearer one.
            request.Headers.Authorization = new AuthenticationHeaderValue("Basic",
                Convert.ToBase64String(Encoding.UTF8.GetBytes(clientId + ":" + clientSecret)));
            return SendAsync<TResult>(request, "");
        }

        public Task<TResult> PutAsync<TResult>(string uri, TResult data, string token = "", string header = "")
        {
            return SendAsync<TResult>(new HttpRequestMessage(HttpMethod.Put, uri) { Content = JsonBody(data) }, token);
        }

        public Task DeleteAsync(string uri, string token = "")
        {
            return SendAsync(new HttpRequestMessage(HttpMethod.Delete, uri), token);
        }

        private static StringContent JsonBody(object data) =>
            new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");

        private static async Task<TResult> SendAsync<TResult>(HttpRequestMessage request, string token)
        {
            return JsonConvert.DeserializeObject<TResult>(await SendAsync(request, token).ConfigureAwait(false));
        }

        private static async Task<string> SendAsync(HttpRequestMessage request, string token)
        {
            // The body is read before the status checks so both exceptions can carry the server's
            // text. 401 and 403 are tested first so they raise ServiceAuthenticationException
            // rather than the general HttpRequestExceptionEx.
            if (!string.IsNullOrEmpty(token))
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            // The response is disposed once its body has been read, whether the call returns or
            // throws.
            using (var response = await httpClient.SendAsync(request).ConfigureAwait(false))
            {
                var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (response.StatusCode == HttpStatusCode.Unauthorized || response.StatusCode == HttpStatusCode.Forbidden)
                    throw new ServiceAuthenticationException(content);
                if (!response.IsSuccessStatusCode)
                    throw new HttpRequestExceptionEx(response.StatusCode, content);
                return content;
            }
        }
    }
}
