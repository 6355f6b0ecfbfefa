using VelbeNo.Client.Models.Interfaces;
using System;
using System.Runtime.Serialization;

namespace VelbeNo.Client.Models.Commands
{
    /// <summary>
    /// Load command
    /// </summary>
    [Serializable]
    public class LoadDataCommand : AbstractCommand, IDataProvider
    {
        /// <summary>
        /// Dataprovider link to load data
        /// </summary>
        [DataMember]
        public Link DataProviderLink { get; set; }

        /// <summary>
        /// Flag for using Dataprovider
        /// </summary>
        [DataMember]
        public bool UseDataprovider { get; set; }

        /// <summary>
        /// Flag for indicating if data is fully loaded
        /// </summary>
        [DataMember]
        public bool IsCompleteLoaded { get; set; }

        /// <summary>
        /// Create new command
        /// </summary>
        public LoadDataCommand()
        {

        }
    }
}
