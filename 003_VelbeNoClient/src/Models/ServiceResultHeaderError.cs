/*
 * Error block of a response header: a code, a message and a separate internal message, plus a view
 * and a command restored through the command converter.
 */
using System;
using System.Runtime.Serialization;
using VelbeNo.Client.Models.Interfaces;
using Newtonsoft.Json;

namespace VelbeNo.Client.Models
{
    [Serializable]
    public class ServiceResultHeaderError:IDataViewCommand
    {
        [DataMember]
        public ErrorCode Code { get; set; }

        [DataMember]
        public ServiceResultHeaderMessage Message { get; set; }

        [DataMember]
        public ServiceResultHeaderMessage InternalMessage { get; set; }

        [DataMember]
        public ModelView View { get; set; }

        [JsonConverter(typeof(Converters.CommandConverter))]
        public IModelCommand Command { get; set; }
    }
}
