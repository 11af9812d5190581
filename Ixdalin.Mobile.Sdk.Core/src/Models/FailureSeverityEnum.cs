/*
 * Failure severity levels, string-serialized, with lowercase Description text on every member
 * except Unknown, which is 0 and so the unset default.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
  [JsonConverter(typeof(StringEnumConverter))]
  public enum FailureSeverityEnum
  {
    Unknown,
    [JsonProperty("warning")]
    [Description("warning")]
    Warning,
    [JsonProperty("error")]
    [Description("error")]
    Error,
    [JsonProperty("critical")]
    [Description("critical")]
    Critical
  }
}
