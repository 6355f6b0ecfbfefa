/*
 * Wraps one EventMessage in a Message property, one level above it.
 */
namespace VelbeNo.Client.Models
{
    public class EventMessageEnvelope
    {
        public EventMessage Message { get; set; }
    }
}
