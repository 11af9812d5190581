/*
 * Internal model that reads one string from the JSON key "Value".
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  internal class WavesResponse
  {
    [JsonProperty("Value")]
    public string Value { get; set; }
  }
}
