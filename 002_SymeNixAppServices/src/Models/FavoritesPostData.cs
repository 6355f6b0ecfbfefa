/*
 * Holds a list of video ID strings, which stays null until assigned.
 */
using System.Collections.Generic;

namespace SymeNix.AppServices.Models
{
    public class FavoritesPostData
    {
        public List<string> VideoIds { get; set; }
    }
}
