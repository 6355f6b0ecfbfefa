/*
 * Holds an article's menus and a mixed list of content items, each read through ClassNameConverter
 * by its type name. ContentItemsCast casts every item to one type. It throws if any item is not of
 * that type.
 */
using VelbeNo.Client.Converters;
using VelbeNo.Client.Models;
using VelbeNo.Client.Models.Interfaces;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace SymeNix.AppServices.Models
{
    public class ValviviaArticleContent : AbstractData, IContentList
    {
        [DataMember]
        public List<ModelMenu> Menus { get; set; }

        [JsonProperty(ItemConverterType = typeof(ClassNameConverter))]
        public List<IAbstractData> ContentItems { get; set; }

        public List<TContentItem> ContentItemsCast<TContentItem>()
        {
            return ContentItems.Cast<TContentItem>().ToList();
        }
    }
}
