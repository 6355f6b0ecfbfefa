/*
 * Extends ModelMenu with a Code string serialized as a data member.
 */
using VelbeNo.Client.Models;
using System.Runtime.Serialization;

namespace SymeNix.AppServices.Models
{
    public class CustomMenu : ModelMenu
    {
        [DataMember]
        public string Code { get; set; }
    }
}
