namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// Dynamic demand control block of a sensor, switched on or off by Enable.
    /// </summary>
    public class Dynamic
    {
        [JsonProperty("enable")]
        public bool Enable { get; set; }
    }
}
