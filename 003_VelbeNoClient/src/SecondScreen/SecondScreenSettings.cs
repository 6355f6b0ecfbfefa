/*
 * Plain settings holders for second-screen targets. One container has a property for each target
 * kind, and each points to a class of string identifiers. There is no behaviour, so any of these
 * can stay null.
 */
using System;

namespace VelbeNo.Client.SecondScreen
{
    public class SecondScreenSettings
    {
        public SamsungSettings SamsungSettings { get; set; }
        public FireTVSettings FireTVSettings { get; set; }
        public LGTVSettings LGTVSettings { get; set; }
        public SignalRSettings SignalRSettings { get; set; }
    }

    public class SignalRSettings
    {
        /// <summary>
        /// Url and Hub are kept apart, and nothing here joins them.
        /// </summary>
        public string Url { get; set; }
        public string Hub { get; set; }
    }

    public class LGTVSettings
    {
        public string ApplicationId { get; set; }
    }

    public class FireTVSettings
    {
        public string ApplicationId { get; set; }
        public string Asin { get; set; }
    }

    public class SamsungSettings
    {
        public string ApplicationId { get; set; }
        public string StoreId { get; set; }
        public string ChannelId { get; set; }
    }
}
