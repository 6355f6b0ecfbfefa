/*
 * A title and description pair used for both messages of a header error.
 */
using System;
using System.Runtime.Serialization;

namespace VelbeNo.Client.Models
{
    [Serializable]
    public class ServiceResultHeaderMessage
    {
        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
