/*
 * Pairs a tag with an image URL; ModelMenuItem holds a list of these as its Ressources.
 */
using System;
using System.Runtime.Serialization;

namespace VelbeNo.Client.Models
{
    [Serializable]
    public class MenuItemRessources
    {
        [DataMember]
        public string Tag { get; set; }

        [DataMember]
        public string ImageUrl { get; set; }
    }
}
