/*
 * Names a view and its style, with nullable Focusable and Visible so that unset is told apart from
 * false; the only constructor takes the name.
 */
using System.Runtime.Serialization;
using VelbeNo.Client.Models.Interfaces;

namespace VelbeNo.Client.Models
{
    public class ModelView:IModelView
    {
        public ModelView(string name)
        {
            this.Name = name;
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Style { get; set; }

        [DataMember]
        public bool? Focusable { get; set; }

        [DataMember]
        public bool? Visible { get; set; }
    }
}
