/*
 * A named command with a context string, a list of activities and a bag of dynamic values;
 * CommandMessage carries it.
 */
using System.Collections.Generic;

namespace VelbeNo.Client.Models
{
    public class MessageCommand
    {
        public string Name { get; set; }

        public string Context { get; set; }

        private List<MessageActivity> activities;
        public List<MessageActivity> Activities
        {
            // Both collections are created lazily on first read, so reading never yields null, and
            // assigning null only makes the next read start empty.
            get
            {
                if (activities == null)
                {
                    activities = new List<MessageActivity>();
                }
                return activities;
            }
            set
            {
                activities = value;
            }
        }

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
