using System.Collections.Generic;
using System.Runtime.Serialization;


namespace VelbeNo.Client.Models.Zones
{
    /// <summary>
    /// Describe a page block containing posible videos to play
    /// </summary>
    public class ZoneModule
    {
        /// <summary>
        /// Create new zone page block
        /// </summary>
        /// <param name="type"></param>
        public ZoneModule(OrderType type)
        {
            // The enum is stored by name, so Type holds strings such as "Parallel" or "Custom",
            // not a number.
            Type = type.ToString();
            // Both lists start empty rather than null, so callers can add to them at once.
            Order = new List<string>();
            Zones = new List<Zone>();
        }

        /// <summary>
        /// List of ordered zone types in case "Custom" is used as "OrderType" 
        /// </summary>
        [DataMember]
        public List<string> Order { get; set; }

        /// <summary>
        /// Determines the playback sequences of videos within a page block
        /// </summary>
        [DataMember]
        public string Type { get; set; }

        /// <summary>
        /// List of available videos to play
        /// </summary>
        [DataMember]
        public List<Zone> Zones { get; set; }


        /// <summary>
        /// Possible ordering types
        /// </summary>
        public enum OrderType
        {
            /// <summary>
            /// Play alle videos, one after the other
            /// </summary>
            Parallel,
            
            /// <summary>
            /// Play one video with highest priority, until lifetime is expired 
            /// </summary>
            Sequence,
            
            /// <summary>
            /// Play list of videos in the order described by the "Order" list
            /// </summary>
            Custom
        }
    }
}
