/*
 * A named, ordered flag with title, code, image URL, setting id and namespace name.
 */
using System;

namespace VelbeNo.Client.Models
{
    [Serializable]
    public class VideoFlag
    {
        public string Name { get; set; }
        public string Title { get; set; }
        public int Order { get; set; }
        public string Code { get; set; }
        public string ImageUrl { get; set; }
        public int MainSettingUnid { get; set; }
        public string NameSpaceName { get; set; }
    }
}
