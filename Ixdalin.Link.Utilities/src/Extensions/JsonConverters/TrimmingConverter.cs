namespace Ixdalin.Link.Utilities.Extensions.JsonConverters
{
    using System;

    using Newtonsoft.Json;

    /// <summary>
    /// Trimming Json Converter
    /// </summary>
    public class TrimmingConverter : JsonConverter
    {
        /// <summary>
        /// Our Custom Converter to trim whitespace of incoming fields
        /// https://www.newtonsoft.com/json/help/html/T_Newtonsoft_Json_JsonConverter.htm
        /// </summary>
        /// <param name="objectType">Type</param>
        public override bool CanConvert(Type objectType)
        {
            // Applies to every string property once the converter is registered.
            return objectType == typeof(string);
        }

        /// <summary>
        /// Read Json and Trim
        /// </summary>
        /// <param name="reader">Json Reader</param>
        /// <param name="objectType">Object Type</param>
        /// <param name="existingValue">Value</param>
        /// <param name="serializer">Json Serializer</param>
        /// <returns>Object</returns>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Only string tokens are trimmed; null and other tokens pass through untouched.
            if (reader.TokenType == JsonToken.String && reader.Value != null)
            {
                return (reader.Value as string).Trim();
            }
                
            return reader.Value;
        }

        /// <inheritdoc />
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Values are trimmed on write too, so stored padding never leaves the service.
            string val = (string)value;
            if (val == null)
            {
                writer.WriteNull();
                return;
            }

            writer.WriteValue(val.Trim());
        }
    }
}
