/*
 * A live-event item with a code and a Command read through CommandConverter; EventsService returns
 * it.
 */
using VelbeNo.Client.Converters;
using VelbeNo.Client.Models;
using VelbeNo.Client.Models.Interfaces;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace SymeNix.AppServices.Models
{
    public class ValviviaLiveEventContentItem : AbstractData
    {
        [DataMember]
        public string Code { get; set; }
        [JsonConverter(typeof(CommandConverter))]
        public IModelCommand Command { get; set; }
    }
}
