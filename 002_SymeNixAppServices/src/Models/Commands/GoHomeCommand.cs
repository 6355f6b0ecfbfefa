/*
 * Command that adds no members to AbstractCommand and so carries no extra data.
 */
using VelbeNo.Client.Models.Commands;
using Newtonsoft.Json;

namespace SymeNix.AppServices.Models.Commands
{
	public class GoHomeCommand : AbstractCommand
	{
	}
}
