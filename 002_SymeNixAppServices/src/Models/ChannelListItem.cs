/*
 * A channel entry: a title and a data-provider link.
 */
namespace SymeNix.AppServices.Models
{
    public class ChannelListItem
    {
        public string DataProviderLink { get; set; }
        public string Title { set; get; }
    }
}
