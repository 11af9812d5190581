/*
 * Has two room types, Unknown as the zero default and Home, written to JSON by name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum HealthboxGoRoomTypesEnum
    {
        Unknown = 0,

        Home = 1
    }
}
