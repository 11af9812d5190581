using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
    /// <summary>
    /// CalibrationResponse Class.
    /// </summary>
    public class CalibrationResponse
    {
        /// <summary>
        /// Gets or sets if is performed.
        /// </summary>
        /// <value>
        /// Is performed.
        /// </value>
        [JsonProperty(PropertyName = "performed")]
        public bool Performed { get; set; }

        /// <summary>
        /// Gets or sets the max flow rate.
        /// </summary>
        /// <value><c>The max flow rate.</c></value>
        [JsonProperty(PropertyName = "max_flow_rate")]
        public double MaxFlowRate { get; set; }

        /// <summary>
        /// Gets or sets the max pressure.
        /// </summary>
        /// <value>The max pressure.</value>
        [JsonProperty(PropertyName = "max_pressure")]
        public double MaxPressure { get; set; }

        /// <summary>
        /// Gets or sets the pressure.
        /// </summary>
        /// <value>The pressure.</value>
        [JsonProperty(PropertyName = "requested_max_pressure")]
        public double Pressure { get; set; }
    }
}
