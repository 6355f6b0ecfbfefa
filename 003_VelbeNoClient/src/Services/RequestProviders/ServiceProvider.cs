/*
 * Subclass of RequestProvider that adds no members of its own.
 */
using System.Net.Http;
using VelbeNo.Client.Models;
using VelbeNo.Client.Exceptions;
using VelbeNo.Client.Services.Settings;

namespace VelbeNo.Client.Services.RequestProviders
{
    public class ServiceProvider : RequestProvider
    {
    }
}
