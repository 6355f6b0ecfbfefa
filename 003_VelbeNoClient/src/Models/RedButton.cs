/*
 * Describes a button with two labels, a command, start, end and display times, a view, and
 * separate analytics links for showing and clicking it.
 */
using VelbeNo.Client.Models.Interfaces;
using Newtonsoft.Json;

namespace VelbeNo.Client.Models
{
    public class RedButton : IElementAnalytics
    {
        public string CommandType { get; set; }
        public string Label { get; set; }
        public string ButtonLabel { get; set; }

        [JsonConverter(typeof(Converters.CommandConverter))]
        public IModelCommand Command { get; set; }
        public int StartTime { get; set; }
        public int EndTime { get; set; }
        public int DisplayTime { get; set; }
        public ModelView View { get; set; }
        public Link AnalyticsItemShow { get; set; }
        public Link AnalyticsItemClick { get; set; }
    }
}
