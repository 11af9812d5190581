/*
 * Describes one automated cloud control configuration for an identified target, with enabled and
 * deleted flags and a list of controls. Each control pairs a Schedule with a ControlBase; both are
 * abstract, so JsonSubtypes picks their concrete classes from discriminator fields in the JSON.
 */
using System.Collections.Generic;
using JsonSubTypes;
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl.Schedule;

namespace Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl
{
    public class Configuration
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("id_type")]
        public IdentifierType IdType { get; set; }

        [JsonProperty("controls")]
        public List<ScheduledControl> Controls { get; set; }

        [JsonProperty("enabled")]
        public bool Enabled { get; set; }

        [JsonProperty("deleted")]
        public bool Deleted { get; set; }
    }

    public class ScheduledControl
    {
        /// <summary>
        /// Written with the namespace prefix because the namespace and the class are both named
        /// Schedule.
        /// </summary>
        [JsonProperty("schedule")]
        public Schedule.Schedule Schedule { get; set; }

        [JsonProperty("control")]
        public ControlBase Control { get; set; }
    }
}
