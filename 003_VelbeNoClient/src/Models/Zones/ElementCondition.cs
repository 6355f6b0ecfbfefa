/*
 * A condition given as a property name, comparer text and a dynamic value to compare against.
 */
namespace VelbeNo.Client.Models.Zones
{
    public class ElementCondition
    {
        public string Property { get; set; }
        public string Comparer { get; set; }
        public dynamic Value { get; set; }
    }
}
