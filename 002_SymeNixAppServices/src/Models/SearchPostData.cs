/*
 * Holds one search keyword string, which stays null until assigned.
 */
namespace SymeNix.AppServices.Models
{
    public class SearchPostData
    {
        public string SearchKeyword { get; set; }
    }
}
