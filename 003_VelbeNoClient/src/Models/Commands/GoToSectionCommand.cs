using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace VelbeNo.Client.Models.Commands
{
    /// <summary>
    /// Go to section command
    /// </summary>
    public class GoToSectionCommand : AbstractCommand
    {
        /// <summary>
        /// Create new command
        /// </summary>
        /// <param name="section">Which section should be visisble, like "start", "epg", "livetv", "videothek", "settings"</param>
        public GoToSectionCommand(string section)
        {
            // The section name is kept as given; nothing here checks it against the known section
            // names.
            Section = section;
        }

        /// <summary>
        /// Which section should be visisble, like "start", "epg", "livetv", "videothek", "settings"
        /// </summary>
        [DataMember]
        public string Section { get; set; }
    }
}
