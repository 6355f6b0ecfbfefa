using VelbeNo.Client.Models.Interfaces;
using System;
using System.Runtime.Serialization;

namespace VelbeNo.Client.Models.Commands
{
    /// <summary>
    /// Open Page command
    /// </summary>
    [Serializable]
    public class OpenPageCommand : AbstractCommand, IDataProvider
    {
        /// <summary>
        /// Create new command
        /// </summary>
        /// <param name="screen">Name of screen</param>
        public OpenPageCommand(string screen)
        {
            // The screen name is kept as given and is serialized with the command.
            Screen = screen;
        }

        /// <summary>
        /// Name of screen
        /// </summary>
        [DataMember]
        public string Screen { get; set; }

        /// <summary>
        /// Link the data provider is loaded from; used together with UseDataprovider.
        /// </summary>
        [DataMember]
        public Link DataProviderLink { get; set; }

        /// <summary>
        /// Tells whether the page should load its data through DataProviderLink.
        /// </summary>
        [DataMember]
        public bool UseDataprovider { get; set; }

        /// <summary>
        /// Set once the data behind this page is fully loaded.
        /// </summary>
        [DataMember]
        public bool IsCompleteLoaded { get; set; }
    }
}
