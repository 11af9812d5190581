/*
 * Gives three sensitivity levels at 1, 3 and 5. No member is 0, the default value.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum SensitivityEnum
    {
        Low = 1,

        Standard = 3,

        High = 5,
    }
}
