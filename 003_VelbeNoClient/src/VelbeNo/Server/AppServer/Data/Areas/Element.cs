/*
 * A single value shown through a ModelView, with an optional id and command; the constructors
 * differ only in which of id, view, value and command they set.
 */
using VelbeNo.Client.Converters;
using VelbeNo.Client.Models;
using VelbeNo.Client.Models.Interfaces;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace VelbeNo.Server.AppServer.Data.Areas
{
    /// <summary>
    /// DataContractSerializer writes only DataMember properties, so Id, Value and View are included
    /// and Command is not.
    /// </summary>
    [DataContract(Namespace = "VelbeNo.AppServer.Data.Areas")]
    public class Element : IDataViewCommand
    {
        public Element()
        {
        }

        public Element(ModelView view, object value)
        {
            View = view;
            Value = value;
        }

        /// <summary>
        /// Only this constructor sets Command; every other one leaves it null.
        /// </summary>
        public Element(ModelView view, object value, IModelCommand command)
        {
            View = view;
            Value = value;
            Command = command;
        }

        /// <summary>
        /// String-name constructors build a new ModelView from viewName with Focusable set as
        /// given; the id and viewName form without a flag sets Focusable to false.
        /// </summary>
        public Element(string viewName, object value, bool focusable)
        {
            View = new ModelView(viewName) { Focusable = focusable };
            Value = value;
        }

        public Element(string id, ModelView view, object value)
        {
            Id = id;
            View = view;
            Value = value;
        }

        public Element(string id, string viewName, object value)
        {
            Id = id;
            View = new ModelView(viewName) { Focusable = false };
            Value = value;
        }

        public Element(string id, string viewName, object value, bool focusable)
        {
            Id = id;
            View = new ModelView(viewName) { Focusable = focusable };
            Value = value;
        }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public object Value { get; set; }

        [DataMember]
        public ModelView View { get; set; }

        [JsonConverter(typeof(CommandConverter))]
        public IModelCommand Command { get; set; }
    }
}
