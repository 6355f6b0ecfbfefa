/*
 * A named node in a tree of areas: each Area holds child areas, leaf Elements, a ModelView and an
 * optional command.
 */
using VelbeNo.Client.Converters;
using VelbeNo.Client.Models;
using VelbeNo.Client.Models.Interfaces;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VelbeNo.Server.AppServer.Data.Areas
{
    public class Area : IDataViewCommand
    {
        public Area()
        {
            // Both constructors create empty child lists, so Areas and Elements are never null
            // unless a setter assigns null.
            Areas = new List<Area>();
            Elements = new List<Element>();
        }

        public Area(string name, ModelView view)
        {
            Name = name;
            View = view;
            Areas = new List<Area>();
            Elements = new List<Element>();
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public List<Area> Areas { get; set; }

        [DataMember]
        public List<Element> Elements { get; set; }

        [DataMember]
        public ModelView View { get; set; }

        /// <summary>
        /// Typed as an interface, so Json.NET uses CommandConverter to read and write the concrete
        /// command.
        /// </summary>
        [JsonConverter(typeof(CommandConverter))]
        public IModelCommand Command { get; set; }
    }
}
