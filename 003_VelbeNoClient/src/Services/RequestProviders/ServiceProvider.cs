using System.Net.Http;
using VelbeNo.Client.Services.Authentication;
using VelbeNo.Client.Models;
using VelbeNo.Client.Helpers.Extensions;
using VelbeNo.Client.Exceptions;
using VelbeNo.Client.Constants;
using VelbeNo.Client.Services.Settings;
using VelbeNo.Client.Services.InternetConnection;

namespace VelbeNo.Client.Services.RequestProviders
{
    /// <summary>
    /// Adds nothing to RequestProvider; every request method comes from the base class.
    /// </summary>
    public class ServiceProvider : RequestProvider
    {
    }
}
