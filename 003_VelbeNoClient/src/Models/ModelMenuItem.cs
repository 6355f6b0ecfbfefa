/*
 * A single menu entry that can itself hold child menu items, forming a tree below ModelMenu.
 * Children of any IMenuItem type are restored through the class-name converter.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using VelbeNo.Client.Models.Interfaces;

namespace VelbeNo.Client.Models
{
    [Serializable]
    public class ModelMenuItem: AbstractData, IMenuItem
    {
        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public int UnId { get; set; }

        [DataMember]
        public string Id { get; set; }
        public string Subtitle { get; set; }

        [DataMember]
        public string Subtitle2 { get; set; }

        [DataMember]
        public string Summary { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string Code { get; set; }

        [DataMember]
        public string ThumbnailUrl{ get; set; }

        [DataMember]
        public List<MenuItemRessources> Ressources { get; set; }

        [JsonProperty(ItemConverterType = typeof(Converters.ClassNameConverter))]
        public List<IMenuItem> MenuItems { get; set; }

        public List<TMenuItem> MenuItemsCast<TMenuItem>()
        {
            // Unlike ModelMenu.MenuItemsCast, this has no null check: a null MenuItems makes Cast
            // throw ArgumentNullException, and an item of another type throws
            // InvalidCastException.
            return MenuItems.Cast<TMenuItem>().ToList();
        }

        [DataMember]
        public ModelView View { get; set; }
        /// <summary>
        /// This attribute applies to Command below despite the blank line between them.
        /// </summary>
        [JsonConverter(typeof(Converters.CommandConverter))]

        public IModelCommand Command { get; set; }
    }
}
