namespace VelbeNo.Client.Shared.Data.Types
{
    /// <summary>
    /// Codes are sparse and grouped in ranges; new devices should take an unused number rather than
    /// shift existing ones.
    /// </summary>
    public enum ClientType
    {
        NotDefined = 0,

        /// <summary>
        /// Values 1 and 2 are unassigned here, so a stored 1 or 2 matches no named member.
        /// </summary>
        MediaCenterMcml = 3,

        MediaCenterClient = 4,

        /// <summary>
        /// HTML Client mit HbbTV
        /// </summary>
        HbbTV = 10,

        /// <summary>
        /// Samsung Received String Messages for HbbTV Resources, can be only used in Firefox UAstring with abVersion="5.0b" 
        /// </summary>
        SamsungTV = 40,

        SamsungTizen = 41,
        LoeweMediaNet = 50,

        /// <summary>
        /// /shows/hue.aspx
        /// </summary>
        PhilipsNetTV = 60,

        /// <summary>
        /// html player full screen
        /// </summary>
        VideoWeb = 70,

        SmartElectronics = 71,

        /// <summary>
        /// HbbTV Clients without mobile devices => no h261 and h263
        /// </summary>
        Technisat = 72,

        Panasonic = 80,
        LGTV = 85,
        LGWebOS = 86,

        /// <summary>
        /// Playstation3, WaitForEndOfVideo nicht übermitteln und kein grafische Steuerelemente anbieten
        /// </summary>
        Sony = 90,

        /// <summary>
        /// WaitForEndOfVideo nicht übermitteln. Den Player nur als HTB-Resource öffnen: resourceUrl: "mms://url.wmv
        /// </summary>
        WindowsPhone7 = 100,

        GoogleTV = 110,

        /// <summary>
        /// do not define vjs.options.flash.swf
        /// </summary>
        Firefox = 120,

        /// <summary>
        /// Zattoo WebApp HbbTV via LibCEF
        ///          Player muss auf Full Screen gesetzt werden! , WaitForEndOfVideo verwenden HbbTV muss kein Video in Silverlight anzeigen
        /// </summary>
        HDPlusReplay = 150,

        /// <summary>
        /// Do not define WaitForEndOfVideo. Only play video as HTB-Resource. Video needs to be full screen. HbbTV-Library can be very crashy.
        /// Toshiba send user with wrong thumbnail URL to client. allow thumbnails also from http or https and correct syntax: no else if
        /// Only play videos via HbbTV Resource. Only full screen videos avaialbe. Slow sync of HbbTV RessourceURL to states, hence we need to wait for the state to play the video.
        /// No embedded mp4 URLs allowed, even in HTML Ressources. Must always use HbbTV Resource.
        /// </summary>
        Toshiba = 160,

        FireTV = 170,
        AndroidTV = 180,
        AndroidKiosk = 190,

        //Apple TV
        AppleTV = 200,

        /// <summary>
        /// Webbrowser
        /// </summary>
        Website = 1000,

        ITunes = 1001,
        AppleIPhone = 1002,
        AppleIPad = 1003,
        AndroidPhone = 1004,
        AndroidTablet = 1005,

        /// <summary>
        /// Samsung Smart TV, xxxDeeplink reload portal and opens VideoWeb inside the clientapp
        /// </summary>
        SamsungDeeplink = 1006,

        TEntertain = 1007,
        TBox400 = 1008,
        TBox401 = 1009,
        /// <summary>
        /// Codes 1010 and 1011 are unassigned, so a stored 1010 or 1011 matches no named member.
        /// </summary>
        SamsungTV16US = 1012,
    }
}
