/*
 * Reads a Guid from JSON and substitutes a newly generated Guid when the token is null, undefined
 * or an empty string. It writes Guid.Empty as JSON null. As a result, an empty Guid that is
 * written and then read back becomes a new random Guid.
 */
namespace Ixdalin.Link.Utilities.Extensions.JsonConverters
{
    using System;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Represents Uuid Converter
    /// </summary>
    public class NullToNewGuidConverter : JsonConverter
    {
        /// <inheritdoc />
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(Guid);
        }

        /// <inheritdoc />
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
                var jToken = JToken.Load(reader);

                if (jToken == null || jToken.Type == JTokenType.Null || jToken.Type == JTokenType.Undefined)
                {
                    return Guid.NewGuid();
                }

                if (jToken.Type == JTokenType.String && jToken.Value<string>() == string.Empty)
                {
                    return Guid.NewGuid();
                }

                // Any other token goes through normal conversion, so a non-Guid string here
                // throws.
                return jToken.ToObject(objectType);
        }

        /// <inheritdoc />
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // The value is a boxed Guid, so Equals compares it against Guid.Empty.
            if (value.Equals(default(Guid)))
            {
                writer.WriteNull();
                return;
            }
            
            writer.WriteValue(value);
        }
    }
}
