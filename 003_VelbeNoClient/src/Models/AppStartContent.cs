/*
 * Serializable start-up payload holding a zone module, a menu list and remote settings, each
 * marked as a data member.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using VelbeNo.Client.Models.Zones;

namespace VelbeNo.Client.Models
{
    [Serializable()]
    public class AppStartContent : AbstractData
    {
        [DataMember]
        public ZoneModule ZoneModule { get; set; }

        [DataMember]
        public List<ModelMenu> Menus { get; set; }

        /// <summary>
        /// Typed as object, so its shape is left to whatever deserializes it.
        /// </summary>
        [DataMember]
        public object RemoteSettings { get; set; }
    }
}
