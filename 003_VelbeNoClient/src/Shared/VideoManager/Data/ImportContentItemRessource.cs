/*
 * One resource of a content item: id, name, type, order, active flag, file name, external id,
 * encoding name, a status record, source files and media-service details.
 */
using System.Collections.Generic;

namespace VelbeNo.Client.Shared.VideoManager.Data
{
    public class ImportContentItemRessource
    {
        public int Unid { get; set; }

        public string Name { get; set; }

        public string RessourceType { get; set; }

        public int Order { get; set; }

        public bool Active { get; set; }

        public string FileName { get; set; }

        public string ExternalId { get; set; }

        /// <summary>
        /// No constructor fills these, so status, source files and media-service details are null
        /// until assigned.
        /// </summary>
        public ImportContentItemRessourceStatus ImportContentItemRessourceStatus{ get; set; }

        public List<ImportSourceFile> ImportSourceFiles { get; set; }

        public ImportAzureMediaService ImportAzureMediaService { get; set; }

        public string EncodingName { get; set; }
    }
}
