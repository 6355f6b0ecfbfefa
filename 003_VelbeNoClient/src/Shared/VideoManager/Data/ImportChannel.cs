/*
 * One channel to import: ids, names, type, active flag, country code and its channel sets.
 */
using System.Collections.Generic;

namespace VelbeNo.Client.Shared.VideoManager.Data
{
    public class ImportChannel
    {
        public ImportChannel()
        { 
            // Starts as an empty list so callers can add sets at once; the setter can still
            // replace it with null.
            ImportChannelSets = new List<ImportChannelSet>();
        }
        
        public int ChannelUnid { get; set; }

        public string ExternalId { get; set; }

        public string Name { get; set; }

        public string Title { get; set; }

        public string ChannelType { get; set; }

        public bool Active { get; set; }

        public string CountryCode { get; set; }


        public List<ImportChannelSet> ImportChannelSets { get; set; }

    }
}
