/*
 * Json.NET converter that lets a tool choice be either a bare string or an object: strings pass
 * through as strings both ways, and objects map to AIToolChoice or the proxy service ToolChoice
 * class.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using System;

namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using AIProxyServices = DalsaTix.Core.Model.Integration.AI.JsonClasses.ProxyService;

    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class ToolChoiceConverter : JsonConverter
    {
        /// <summary>
        /// Matches only members declared as object; when named in a JsonConverter attribute,
        /// Json.NET uses it without asking.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return (objectType == typeof(object));
        }

        public override Object ReadJson(JsonReader reader, Type objectType, Object existingValue, JsonSerializer serializer)
        {
            JToken jToken = JToken.Load(reader);
            // A string token such as "auto" comes back as the string "auto", whatever type was
            // requested.
            if (jToken.Type == JTokenType.String)
            {
                return jToken.ToString();
            }

            // Object tokens bind by the requested type; any other type, such as object, falls back
            // to AIToolChoice.
            if (objectType == typeof(AIToolChoice))
            {
                return jToken.ToObject<AIToolChoice>();
            }
            else if (objectType == typeof(AIProxyServices.ToolChoice))
            {
                return jToken.ToObject<AIProxyServices.ToolChoice>();
            }
            else
            {
                return jToken.ToObject<AIToolChoice>();
            }
        }

        public override void WriteJson(JsonWriter writer, Object value, JsonSerializer serializer)
        {
            ArgumentValidator.ValidateForNotNull("writer", writer);
            ArgumentValidator.ValidateForNotNull("value", value);
            ArgumentValidator.ValidateForNotNull("serializer", serializer);

            // Strings are written as a plain JSON value; anything else goes through the serializer
            // as a normal object.
            var currentValue = value as string;

            if(currentValue != null)
            {
                writer.WriteValue(currentValue);
                return;
            }

            serializer.Serialize(writer, value);
        }
    }
}
