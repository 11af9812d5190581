/*
 * Converts ServerTipActionEnum values to and from JSON text, using each member's description
 * string as the form written and matched on read.
 */
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.Core.Models;
using System;

namespace Ixdalin.Mobile.Sdk.IotData.Enums.Converters
{
    public class ServerTipActionEnumConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // Matches when the requested type is string, not when it is the enum type.
            return objectType == typeof(string);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null, or any text not equal to a known description, reads as Unknown, with
            // case-sensitive comparison.
            var value = (string)reader.Value;
            if (string.Equals(value, ServerTipActionEnum.None.GetDescription()))
            {
                return ServerTipActionEnum.None;
            }
            else if (string.Equals(value, ServerTipActionEnum.OpenUrl.GetDescription()))
            {
                return ServerTipActionEnum.OpenUrl;
            }
            
            return ServerTipActionEnum.Unknown;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var dayOfWeekEnum = (ServerTipActionEnum)value;
            // Writes the same description text that ReadJson compares against, so None and OpenUrl
            // read back as themselves.
            writer.WriteValue(dayOfWeekEnum.GetDescription());
        }
    }
}
