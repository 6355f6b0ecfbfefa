/*
 * Command model that carries one language code as its serialized data member.
 */
using VelbeNo.Client.Models.Commands;
using Newtonsoft.Json;

namespace SymeNix.AppServices.Models.Commands
{
	public class ChangeLanguageCommand : AbstractCommand
	{
		[System.Runtime.Serialization.DataMember]
		public string Code { get; set; }
	}
}
