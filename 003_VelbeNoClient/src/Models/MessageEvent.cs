/*
 * A named event with a bag of dynamic values; Values is created empty on first read, so the getter
 * never returns null.
 */
using System.Collections.Generic;

namespace VelbeNo.Client.Models
{
    public class MessageEvent
    {
        public string Name { get; set; }

        private Dictionary<string, dynamic> values;
        public Dictionary<string, dynamic> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, dynamic>();
                }
                return values;
            }
            set
            {
                values = value;
            }
        }
    }
}
