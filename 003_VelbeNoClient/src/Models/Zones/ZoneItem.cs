/*
 * One item of a zone: a conditional element, default item data, a view and a command restored
 * through the command converter.
 */
using VelbeNo.Client.Models.Interfaces;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace VelbeNo.Client.Models.Zones
{
    public class ZoneItem : IDataViewCommand
    {
        [DataMember]
        public ConditionalElement Condition { get; set; }

        [DataMember]
        public DefaultZoneItemData Data { get; set; }

        [DataMember]
        public ModelView View { get; set; }

        [JsonConverter(typeof(Converters.CommandConverter))]
        public IModelCommand Command { get; set; }
    }
}
