/*
 * Wraps a service response as a header plus data of one AbstractData type. GetAbstractData returns
 * that Data typed as the base class for non-generic IServiceResult callers.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using VelbeNo.Client.Models.Interfaces;
using VelbeNo.Client.Converters;

namespace VelbeNo.Client.Models
{
    public class ServiceResult<T>:IServiceResult where T : AbstractData
    {
        [DataMember]
        public ServiceResultHeader Header { get; set; }

        [DataMember]
        public T Data { get; set; }

        public AbstractData GetAbstractData()
        {
            return Data;
        }
    }
}
