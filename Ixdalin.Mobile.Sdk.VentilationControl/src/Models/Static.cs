namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>
    /// Static demand control block of a sensor: the range between Minimum and Maximum that drives
    /// the ventilation.
    /// </summary>
    public class Static
    {
        [JsonProperty("enable")]
        public bool Enable { get; set; }

        [JsonProperty("minimum")]
        public double Minimum { get; set; }

        [JsonProperty("maximum")]
        public double Maximum { get; set; }

        [JsonProperty("coefficients")]
        public List<double> Coefficients { get; set; }

        [JsonProperty("average")]
        public int Average { get; set; }

        [JsonProperty("decay")]
        public int Decay { get; set; }
    }
}
