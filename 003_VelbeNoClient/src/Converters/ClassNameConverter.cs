/*
 * Turns a JSON object into an instance of a class chosen by the object's "ClassName" property. The
 * choice uses a static name-to-type table that callers fill through Register before deserializing.
 * ReadJson loads the object, looks up the name and deserializes the same object into the found
 * type. A missing name or an unregistered type gives null rather than an error. Writing is left to
 * the default serializer.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace VelbeNo.Client.Converters
{
    /// <summary>
    /// Class for converting JSON data into corresponding instance
    /// </summary>
    public class ClassNameConverter : JsonConverter
    {
        /// <summary>
        /// Static, so every converter instance shares one table.
        /// </summary>
        private static Dictionary<string, Type> registeredTypes = new Dictionary<string, Type>();

        /// <summary>
        /// Claims every type, so which values reach ReadJson depends on where the converter is
        /// attached.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return true;
        }

        /// <summary>
        /// Register type with corresponding classname for search
        /// </summary>
        /// <param name="className"></param>
        /// <param name="type"></param>
        public static void Register(string className, Type type)
        {
            // The first registration of a name wins; registering it again with another type is
            // ignored.
            if (!registeredTypes.ContainsKey(className))
                registeredTypes.Add(className, type);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;

            var jo = JObject.Load(reader);
            string className = jo["ClassName"]?.Value<string>();
            if (string.IsNullOrEmpty(className))
                return null;

            Type newType = FindType(className, objectType);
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
            // The interface type argument plays no part; an unknown name leaves type null.
            registeredTypes.TryGetValue(className, out var type);
            return type;
        }
    }
}
