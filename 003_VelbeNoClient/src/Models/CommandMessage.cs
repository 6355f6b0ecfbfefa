/*
 * Carries a single MessageCommand, wrapped in turn by CommandMessageEnvelope.
 */
namespace VelbeNo.Client.Models
{
    public class CommandMessage
    {
        public MessageCommand Command { get; set; }
    }
}
