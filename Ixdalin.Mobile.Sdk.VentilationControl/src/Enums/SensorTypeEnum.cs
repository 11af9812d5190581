/*
 * Lists five sensor kinds plus Unknown, which as 0 is the value of any unset field.
 * StringEnumConverter writes each kind as its member name.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum SensorTypeEnum
    {
        Unknown = 0,

        [Description("rh")]
        [JsonProperty("rh")]
        Rh,

        [Description("co2")]
        [JsonProperty("co2")]
        Co2,

        [Description("dvoc")]
        [JsonProperty("dvoc")]
        Dvoc,

        [Description("avoc")]
        [JsonProperty("avoc")]
        Avoc,

        [Description("voc")]
        [JsonProperty("voc")]
        Voc
    }
}
