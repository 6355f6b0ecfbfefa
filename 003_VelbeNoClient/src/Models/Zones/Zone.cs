/*
 * A named zone holding data restored through the class-name converter, plus a list of zone items.
 */
using VelbeNo.Client.Models.Interfaces;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VelbeNo.Client.Models.Zones
{
    public class Zone
    {
        public Zone(string name)
        {
            Name = name;
            // ZoneItems starts empty, so items can be added right after construction.
            ZoneItems = new List<ZoneItem>();
        }

        [DataMember]
        public string Name { get; set; }

        [JsonConverter(typeof(Converters.ClassNameConverter))]
        public IZoneData Data { get; set; }

        [DataMember]
        public List<ZoneItem> ZoneItems { get; set; }
    }
}
