/*
 * Serializes ServerTipTypeEnum as its description string and parses such strings back, checking
 * CallToAction, Question and Info in that order before falling back.
 */
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.Core.Models;
using System;

namespace Ixdalin.Mobile.Sdk.IotData.Enums.Converters
{
    public class ServerTipTypeEnumConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // Matches when the requested type is string, not when it is the enum type.
            return objectType == typeof(string);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A null token is read as empty text; unmatched text, compared case-sensitively, becomes
            // Unknown rather than failing.
            var value = (string)reader.Value ?? string.Empty;
            if (value.Equals(ServerTipTypeEnum.CallToAction.GetDescription()))
            {
                return ServerTipTypeEnum.CallToAction;
            }
            else if (value.Equals(ServerTipTypeEnum.Question.GetDescription()))
            {
                return ServerTipTypeEnum.Question;
            }
            else if (value.Equals(ServerTipTypeEnum.Info.GetDescription()))
            {
                return ServerTipTypeEnum.Info;
            }

            return ServerTipTypeEnum.Unknown;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var dayOfWeekEnum = (ServerTipTypeEnum)value;
            // The output matches what ReadJson compares against, so the three named members
            // round-trip. A null value fails the unboxing cast with NullReferenceException.
            writer.WriteValue(dayOfWeekEnum.GetDescription());
        }
    }
}
