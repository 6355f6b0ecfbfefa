/*
 * An element paired with an ElementCondition; the constructors with arguments set view, condition
 * and value together.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace VelbeNo.Client.Models.Zones
{
    public class ConditionalElement : VelbeNo.Server.AppServer.Data.Areas.Element
    {
        public ConditionalElement()
        {

        }

        public ConditionalElement(ModelView view, ElementCondition condition, dynamic value)
        {
            this.View = view;
            this.Condition = condition;
            this.Value = value;
        }

        /// <summary>
        /// Wraps the name in a new ModelView, so two elements built from the same name hold
        /// separate view objects.
        /// </summary>
        public ConditionalElement(string viewName, ElementCondition condition, dynamic value)
        {
            this.View = new ModelView(viewName);
            this.Condition = condition;
            this.Value = value;
        }

        [DataMember]
        public ElementCondition Condition { get; set; }
    }
}
