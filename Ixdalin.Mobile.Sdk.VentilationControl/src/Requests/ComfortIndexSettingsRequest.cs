namespace Ixdalin.Mobile.Sdk.VentilationControl.Requests
{
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using Ixdalin.Mobile.Sdk.VentilationControl.Models.RedundantModel;

    /// <summary>
    /// Comfort index settings to write: whether the defaults apply and the weight of each preferred
    /// sensor.
    /// </summary>
    public class ComfortIndexSettingsRequest
    {
        [JsonProperty("default")]
        public bool Default { get; set; }

        [JsonProperty("preferred_sensors")]
        public IEnumerable<SensorWeight> PreferredSensors { get; set; }
    }
}
