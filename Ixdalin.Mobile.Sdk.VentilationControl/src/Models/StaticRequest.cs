/*
 * Settings written as JSON: an enable flag, a minimum and maximum pair, a coefficient list, and
 * integer average and decay values.
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    public class StaticRequest
    {
        [JsonProperty("enable")]
        public bool Enable { get; set; }

        [JsonProperty("minimum")]
        public double Minimum { get; set; }

        [JsonProperty("maximum")]
        public double Maximum { get; set; }

        /// <summary>
        /// Nulls are not ignored here, so an unset list is written as null.
        /// </summary>
        [JsonProperty("coefficients")]
        public List<double> Coefficients { get; set; }

        [JsonProperty("average")]
        public int Average { get; set; }

        [JsonProperty("decay")]
        public int Decay { get; set; }
    }
}
