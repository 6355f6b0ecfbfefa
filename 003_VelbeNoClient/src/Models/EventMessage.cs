/*
 * Carries a single MessageEvent, wrapped in turn by EventMessageEnvelope.
 */
namespace VelbeNo.Client.Models
{
    public class EventMessage
    {
        public MessageEvent Event { get; set; }
    }
}
