/*
 * JSON model of readings, each a UnitValue under a snake_case key. Three properties are marked
 * Obsolete because their values are no longer in the compressed data set, so code that uses them
 * gets compiler warnings. Raw and VocCalcEmbedded carry no such mark.
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using System;
    using Newtonsoft.Json;

    public class SpAvoc
    {
        [JsonProperty("max_raw")]
        [Obsolete("Value no longer in compressed data set.")]
        public UnitValue MaxRaw { get; set; }

        [Obsolete("Value no longer in compressed data set.")]
        [JsonProperty("max_concentration")]
        public UnitValue MaxConcentration { get; set; }

        [JsonProperty("raw")]
        public UnitValue Raw { get; set; }

        [JsonProperty("concentration")]
        [Obsolete("Value no longer in compressed data set.")]
        public UnitValue Concentration { get; set; }

        [JsonProperty("voc_calc_embedded")]
        public UnitValue VocCalcEmbedded { get; set; }
    }
}
