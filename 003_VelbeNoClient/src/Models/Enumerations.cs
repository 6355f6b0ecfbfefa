using VelbeNo.Client.Models.Interfaces;
using System;

namespace VelbeNo.Client.Models
{
    /// <summary>
    /// Command Action types
    /// </summary>
    public enum CommandType
    { 
        /// <summary>
        /// To stay on the current screen
        /// </summary>
        ShowInVideo,

        /// <summary>
        /// To go back to list after cmd execution
        /// </summary>
        ShowAfterVideo,
    }

    /// <summary>
    /// App server response error codes
    /// </summary>
    public enum ErrorCode
    {
        /// <summary>
        /// Zero means success; the other codes fall into client ranges (100) and server ranges
        /// (1000 and up).
        /// </summary>
        NoError = 0,

        /// <summary>
        /// No data in response
        /// </summary>
        NoData = 100,

        //###### Server side errors (arbitrary)######//

        /// <summary>
        /// Genaral error
        /// </summary>
        InternalServerError = 1000,

        /// <summary>
        /// Errors in downstream systems like API's, IdP or database
        /// </summary>
        ExternalServerError = 1001,

        /// <summary>
        /// Error when buying a to much videos at the same day
        /// </summary>
        PurchaseDayLimitError = 10100,

        /// <summary>
        /// Error when reaching the credit card budget limit
        /// </summary>
        PurchaseValueLimitError = 10200,

        /// <summary>
        /// Error when DCS responses with some error message
        /// </summary>
        DcsOrderError = 10300,

        /// <summary>
        /// Failed login reported by the server.
        /// </summary>
        LoginError = 10400,
    }

    /// <summary>
    /// Type of the push notification
    /// </summary>
    public enum PushNotificationCommand
    { 
        /// <summary>
        /// Should start video
        /// </summary>
        PlayVideo,

        /// <summary>
        /// Should show/start livestream channel
        /// </summary>
        PlayLivestream
    }
}
