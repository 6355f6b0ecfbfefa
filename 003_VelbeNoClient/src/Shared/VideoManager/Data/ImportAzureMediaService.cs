/*
 * Holds an asset's name and id, a locator string and the time until which that locator is valid.
 */
using System;

namespace VelbeNo.Client.Shared.VideoManager.Data
{
    public class ImportAzureMediaService
    {
        public string AssetName { get; set; }

        public string AssetId { get; set; }

        public string AseetPubLocator { get; set; }

        public DateTime AssetPubLocatorValidTo { get; set; }

    }
}
