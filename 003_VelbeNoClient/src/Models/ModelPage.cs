/*
 * A page model built from menus, a default data provider link and display settings. Menus are
 * restored as any IModelMenu type by the class-name converter, and MenuCast views them as one
 * concrete type.
 */
using System;
using System.Collections.Generic;
using VelbeNo.Client.Models.Interfaces;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using System.Linq;

namespace VelbeNo.Client.Models
{
    [Serializable]
    public class ModelPage:AbstractData, IModelPage
    {
        [DataMember]
        public int PageId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Subtitle { get; set; }

        [DataMember]
        public string Summary { get; set; }

        [DataMember]
        public string Subtitle2 { get; set; }

        [DataMember]
        public string AdditionalText { get; set; }

        [DataMember]
        public string AdditionalImageUrl { get; set; }


        [JsonProperty(ItemConverterType = typeof(Converters.ClassNameConverter))]
        public List<IModelMenu> Menus { get; set; }

        public List<TMenu> MenuCast<TMenu>()
        {
            // Menus must be non-null or Cast throws ArgumentNullException; a menu that is not a
            // TMenu throws InvalidCastException.
            return Menus.Cast<TMenu>().ToList();  
        }


        /// <summary>
        /// A full Link, so its path segments and query parameters are kept together with the page.
        /// </summary>
        [DataMember]
        public Link DefaultDataProvider { get; set; }

        [DataMember]
        public string Background { get; set; }

        [DataMember]
        public ModelView View { get; set; }

        /// <summary>
        /// This attribute applies to Command despite the blank line.
        /// </summary>
        [JsonConverter(typeof(Converters.CommandConverter))]

        public IModelCommand Command { get; set; }
    }
}
