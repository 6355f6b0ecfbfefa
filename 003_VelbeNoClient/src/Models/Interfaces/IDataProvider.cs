/*
 * Implemented by LoadDataCommand and OpenPageCommand, so these commands carry a data-provider link
 * and two loading flags.
 */
namespace VelbeNo.Client.Models.Interfaces
{
    public interface IDataProvider
    {
        bool UseDataprovider { get; set; }

        bool IsCompleteLoaded { get; set; }

        /// <summary>
        /// Dataprovider link
        /// </summary>
        Link DataProviderLink { get; set; }
    }
}
