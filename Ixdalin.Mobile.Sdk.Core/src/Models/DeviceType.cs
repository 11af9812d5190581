/*
 * Device models serialized as member names by StringEnumConverter; the upper-case Description
 * text, such as OUTDOOR_CONNECT on Skye, is separate from that JSON form.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
  [JsonConverter(typeof(StringEnumConverter))]
  public enum DeviceType
  {
    Unknown,
    [Description("HEALTHBOX3")]
    HealthBox3,
    [Description("HEALTHBOX_GO")]
    HealthBoxGo,
    [Description("WAVES")]
    Waves,
    [Description("SENSE")]
    Sense,
    [Description("MAIN")]
    Main,
    [Description("OUTDOOR_CONNECT")]
    Skye,
    [Description("SKYE2")]
    Skye2,
    [Description("SOMFY")]
    Somfy,
    [Description("FLUX")]
    Flux,
    [Description("SENSE_GLUE")]
    SenseGlue,
    /// <summary>
    /// X and Xl carry no Description.
    /// </summary>
    X,
    Xl
  }
}
