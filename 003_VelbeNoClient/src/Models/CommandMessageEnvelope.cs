/*
 * Wraps one CommandMessage in a Message property, one level above it.
 */
namespace VelbeNo.Client.Models
{
    public class CommandMessageEnvelope
    {
        public CommandMessage Message { get; set; }
    }
}
