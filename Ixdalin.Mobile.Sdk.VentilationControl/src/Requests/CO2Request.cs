/*
 * Request body carrying a StaticRequest under "static". When it is null, the key is left out.
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Requests
{
    using Newtonsoft.Json;
    using Ixdalin.Mobile.Sdk.VentilationControl.Models;

    public class CO2Request
    {
        [JsonProperty("static", NullValueHandling = NullValueHandling.Ignore)]
        public StaticRequest StaticRequest { get; set; }
    }
}
