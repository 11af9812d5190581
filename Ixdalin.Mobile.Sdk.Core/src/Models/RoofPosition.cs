/*
 * Roof stack and tilt values as JSON; each is nullable so either can be absent.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public class RoofPosition
    {
        [JsonProperty("stack")]
        public double? Stack { get; set; }

        [JsonProperty("tilt")]
        public double? Tilt { get; set; }
    }
}
