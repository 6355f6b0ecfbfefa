// Stand-in for Microsoft.AppCenter, .Analytics and .Crashes (the crash/analytics service):
// no service is reached; Start remembers the services, and TrackError after Start is reported on stderr.
using System;
using System.Linq;

namespace Microsoft.AppCenter
{
    public enum LogLevel { Verbose, Debug, Info, Warn, Error, Assert, None }

    public static class AppCenter
    {
        public static LogLevel LogLevel { get; set; } = LogLevel.Warn;

        internal static Type[] Services { get; private set; } = new Type[0];

        public static void Start(string appSecret, params Type[] services)
        {
            Services = services ?? new Type[0];
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics { }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
        public static void TrackError(Exception exception)
        {
            if (AppCenter.Services.Contains(typeof(Crashes)))
            {
                Console.Error.WriteLine("Crashes.TrackError: " + exception);
            }
        }
    }
}
