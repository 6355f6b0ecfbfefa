/*
 * A named activity with a bag of dynamic values. The Values getter creates an empty dictionary on
 * first read, and assigning null just makes the next read create a fresh one.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VelbeNo.Client.Models
{
    public class MessageActivity
    {
        [DataMember]
        public string Name { get; set; }

        private Dictionary<string, dynamic> values;
        [DataMember]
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
