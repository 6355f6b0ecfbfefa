/*
 * One article item holds subtitle, title, name, background, a list of areas and a view. Its
 * Command's concrete type is chosen by CommandConverter when JSON is read. The item is typed as
 * IContentItem and IDataViewCommand for code that works through those interfaces.
 */
using VelbeNo.Client.Converters;
using VelbeNo.Client.Models;
using VelbeNo.Client.Models.Interfaces;
using VelbeNo.Server.AppServer.Data.Areas;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SymeNix.AppServices.Models
{
    public class ValviviaArticleContentItem : AbstractData, IContentItem, IDataViewCommand
    {
        [DataMember]
        public string Subtitle { get; set; }
        [DataMember]
        public string Title { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Background { get; set; }
        [DataMember]
        public List<Area> Areas { get; set; }
        [DataMember]
        public ModelView View { get; set; }
        [JsonConverter(typeof(CommandConverter))]
        public IModelCommand Command { get; set; }
    }
}
