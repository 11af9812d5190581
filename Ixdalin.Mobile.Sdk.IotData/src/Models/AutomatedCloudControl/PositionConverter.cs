/*
 * A Json.NET converter that writes ScreenPosition as a number and reads numbers back into
 * ScreenPosition. Open is 0, Closed is 100, and Unchanged is -1; when reading, any number other
 * than 0 or 100 becomes Unchanged. ClimateControl attaches it through attributes on its start and
 * stop positions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl
{
    internal class PositionConverter : JsonConverter
    {
        /// <summary>
        /// The single table used by WriteJson in both directions; ReadJson compares against the
        /// literals 0 and 100 directly.
        /// </summary>
        private readonly Dictionary<ScreenPosition, float> _enumToFloat = new Dictionary<ScreenPosition, float>
        {
            { ScreenPosition.Open, 0 },
            { ScreenPosition.Closed, 100 },
            { ScreenPosition.Unchanged, UnchangedValue }
        };

        private const float UnchangedValue = -1;

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(ScreenPosition) ;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            switch (value)
            {
                case ScreenPosition position:
                {
                    if (_enumToFloat.TryGetValue(position, out var res))
                    {
                        writer.WriteValue(res);
                    }
                    else
                    {
                        // An enum value that is missing from the table is written as -1, the same
                        // as Unchanged.
                        writer.WriteValue(UnchangedValue);

                    }

                    break;
                }
                // A raw float is matched to a table entry within 0.01 to absorb rounding, so
                // 99.995 writes Closed.
                case float floatV:
                {
                    var foundFromFloat = _enumToFloat.FirstOrDefault(x => Math.Abs(x.Value - floatV) < 0.01f);
                    if (foundFromFloat.Key == ScreenPosition.Open)
                    {
                        writer.WriteValue(ScreenPosition.Open);
                    }
                    else if (foundFromFloat.Key == ScreenPosition.Closed)
                    {
                        writer.WriteValue(ScreenPosition.Closed);
                    }
                    else
                    {
                        writer.WriteValue(ScreenPosition.Unchanged);
                    }

                    break;
                }
            }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.Value == null)
            {
                return null;
            }

            // Json.NET reports JSON integers as long and decimals as double, so 100 and 100.0 both
            // read as Closed and 50 reads as Unchanged.
            if (reader.ValueType == typeof(float) || reader.ValueType == typeof(long) || reader.ValueType == typeof(double))
            {
                switch (Convert.ToDouble(reader.Value, CultureInfo.InvariantCulture))
                {
                    case double d when d == 0: return ScreenPosition.Open;
                    case double d when d == 100: return ScreenPosition.Closed;
                    default: return ScreenPosition.Unchanged;
                }
            }

            // Strings, booleans and other tokens give null instead of an enum value.
            return null;
        }
    }
}
