/*
 * Two kinds of component action, serialized as their member names.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
  [JsonConverter(typeof(StringEnumConverter))]
  public enum ComponentActionType
  {
    OnOff,
    OpenClose
  }
}
