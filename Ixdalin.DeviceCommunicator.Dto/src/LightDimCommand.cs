/*
 * Light dimming command. CommandType is fixed to the Dim enum name, and the single integer Value
 * carries the requested level.
 */
using Newtonsoft.Json;

namespace Ixdalin.DeviceCommunicator.Dto
{
    public record LightDimCommand : LightCommand
    {
        private static string ApiDiscriminatorValue => $"{LightCommandType.Dim}";

        [JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public sealed override string CommandType => ApiDiscriminatorValue;

        /// <summary>
        /// With Required.Always, Newtonsoft.Json rejects JSON where Value is absent or null.
        /// </summary>
        [JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public int Value { get; set; }
    }
}
