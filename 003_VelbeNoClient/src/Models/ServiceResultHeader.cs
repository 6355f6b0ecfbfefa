/*
 * Header of a service response: an error block, the server time as raw text and the name of the
 * data type.
 */
using System;
using System.Runtime.Serialization;
using VelbeNo.Client.Models.Interfaces;

namespace VelbeNo.Client.Models
{
    [Serializable]
    public class ServiceResultHeader:IServiceResultHeader
    {
        [DataMember]
        public ServiceResultHeaderError Error { get; set; }

        [DataMember]
        public string ServerTime { get; set; }

        [DataMember]
        public string DataType { get; set; }
    }
}
