/*
 * Deserializes values declared as IModelCommand into concrete command classes chosen from the JSON
 * "Name" property. That name is the class name without its "Command" suffix, matching what
 * AbstractCommand.Name produces. ReadJson therefore appends the suffix before looking the name up
 * in a static table filled by Register. A missing name or an unregistered type yields null, and
 * writing is left to the default serializer.
 */
using VelbeNo.Client.Models.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace VelbeNo.Client.Converters
{
    /// <summary>
    /// Class for converting JSON data into corresponding IModelCommand instance
    /// </summary>
    public class CommandConverter : JsonConverter
    {
        private static Dictionary<string, Type> registeredTypes = new Dictionary<string, Type>();

        public override bool CanConvert(Type objectType)
        {
            // Exact match only: properties typed as a concrete command class are not handled by
            // this converter.
            return objectType == typeof(IModelCommand);
        }

        /// <summary>
        /// Register command type with corresponding classname for search
        /// </summary>
        /// <param name="className"></param>
        /// <param name="type"></param>
        public static void Register(string className, Type type)
        {
            // Keys must include the suffix, e.g. GoToSectionCommand; a repeated key keeps its
            // first type.
            if (!registeredTypes.ContainsKey(className))
                registeredTypes.Add(className, type);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;

            var jo = JObject.Load(reader);
            string className = jo["Name"]?.Value<string>();
            if (string.IsNullOrEmpty(className))
                return null;

            // Example: {"Name":"GoToSection"} is looked up as "GoToSectionCommand".
            Type newType = FindType(className+"Command", objectType);
            if (newType == null)
                return null;

            return jo.ToObject(newType, serializer);
        }

        public override bool CanWrite => false;

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Find class instance
        /// </summary>
        /// <param name="className"></param>
        /// <param name="interfaceType"></param>
        /// <returns></returns>
        private static Type FindType(string className, Type interfaceType)
        {
            registeredTypes.TryGetValue(className, out var type);
            return type;
        }
    }
}
