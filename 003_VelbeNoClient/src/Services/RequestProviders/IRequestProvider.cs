/*
 * Asynchronous request contract in which each call yields its response as TResult. Token and
 * header default to empty strings, and one PostAsync overload takes a client id and secret
 * instead.
 */
using System.Threading.Tasks;

namespace VelbeNo.Client.Services.RequestProviders
{
    public interface IRequestProvider
    {
        Task<TResult> GetAsync<TResult>(string uri, string token = "");

        Task<TResult> PostAsync<TResult>(string uri, object data, string token = "", string header = "");
        
        Task<TResult> PostAsync<TResult>(string uri, string data, string clientId, string clientSecret);
        
        Task<TResult> PutAsync<TResult>(string uri, TResult data, string token = "", string header = "");

        Task DeleteAsync(string uri, string token = "");
    }
}
