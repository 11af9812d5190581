/*
 * Building categories, string-serialized by StringEnumConverter; each member also carries
 * upper-case Description text, and Unknown, at 0, is the default.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using Newtonsoft.Json.Converters;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
  [JsonConverter(typeof(StringEnumConverter))]
  public enum BuildingType
  {
    [JsonProperty("unknown building type")]
    [Description("UNKNOWN")]
    Unknown,

    [JsonProperty("residential")]
    [Description("RESIDENTIAL")]
    Residential,

    [JsonProperty("public")]
    [Description("PUBLIC")]
    Public,
  }
}
