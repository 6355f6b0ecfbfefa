/*
 * Six progress flags for a content item covering database create and update, primary resource
 * encoding, CDN upload, activation and deletion.
 */
using System.Diagnostics.CodeAnalysis;

namespace VelbeNo.Client.Shared.VideoManager.Data
{
    public class ImportContentItemStatus
    {
        public bool IsCreatedDB { get; set; }

        public bool IsUpdatedDB { get; set; }

        public bool IsPrimaryRessourceEncoded { get; set; }

        public bool IsUploadedCDN { get; set; }

        public bool IsActive { get; set; }

        public bool IsDeleted { get; set; }

    }
}
