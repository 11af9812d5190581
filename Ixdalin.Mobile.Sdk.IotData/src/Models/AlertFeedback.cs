/*
 * Reports a change in an alert's view state as alert_id and view_status.
 */
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class AlertFeedback
    {
        [JsonProperty("alert_id")]
        public string AlertId { get; set; }

        /// <summary>
        /// Has no string converter attribute, unlike Alert.State.
        /// </summary>
        [JsonProperty("view_status")]
        public AlertStateEnum State { get; set; }

        public AlertFeedback() 
        { 
        }
    }
}
