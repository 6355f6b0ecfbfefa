/*
 * A titled menu read from server data. Its items pass through a class-name converter, so each can
 * be any IMenuItem type, and MenuItemsCast views them as one concrete type.
 */
using VelbeNo.Client.Models.Interfaces;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace VelbeNo.Client.Models
{
    [System.Serializable]
    public class ModelMenu : AbstractData, IModelMenu
    {
        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Id { get; set; }

        [JsonProperty(ItemConverterType = typeof(Converters.ClassNameConverter))]
        public List<IMenuItem> MenuItems { get; set; }

        public List<TMenuItem> MenuItemsCast<TMenuItem>()
        {
            // A null MenuItems gives an empty list; an item that is not a TMenuItem makes Cast
            // throw InvalidCastException while the list is built.
            List<TMenuItem> items = new List<TMenuItem>();
            if (MenuItems != null)
            {
                items = MenuItems.Cast<TMenuItem>().ToList();
            }

            return items;
        }
        
        [DataMember]
        public ModelView View { get; set; }

        [JsonConverter(typeof(Converters.CommandConverter))]
        public IModelCommand Command { get; set; }
    }
}
