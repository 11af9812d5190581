/*
 * Health check reply holding one status string.
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class HealthStatus
    {
        [JsonProperty("status")]
        public string Status { get; set; }

        public HealthStatus()
        {
        }
    }
}
