namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using Ixdalin.Mobile.Sdk.VentilationControl.Client;

    /// <summary>
    /// Comfort index settings as the unit stores them, sensors given by their wire names.
    /// </summary>
    public class ComfortIndexSettings
    {
        [JsonProperty("default")]
        public bool Default { get; set; }

        [JsonProperty("preferred_sensors")]
        public List<SensorWeight> PreferredSensors { get; set; }
    }
}
