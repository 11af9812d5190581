/*
 * Wraps an SPDecision under "parameter", and a null value is skipped or ignored.
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    public class SpDecisionTrigger
    {
        [JsonProperty("parameter", NullValueHandling = NullValueHandling.Ignore)]
        public SPDecision Parameter { get; set; }
    }
}
