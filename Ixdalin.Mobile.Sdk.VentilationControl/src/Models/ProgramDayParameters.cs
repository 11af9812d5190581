namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// One switch point of a day in the weekly program: from Time on the unit runs at Level.
    /// </summary>
    public class ProgramDayParameters
    {
        [JsonProperty("time")]
        public string Time { get; set; }

        [JsonProperty("level")]
        public double Level { get; set; }
    }
}
