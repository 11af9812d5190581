/*
 * Light colour-temperature command. CommandType is fixed to the Temperature enum name, and one
 * required integer carries the value.
 */
using Newtonsoft.Json;

namespace Ixdalin.DeviceCommunicator.Dto
{
    public record LightTemperatureCommand : LightCommand
    {
        private static string ApiDiscriminatorValue => $"{LightCommandType.Temperature}";

        [JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public sealed override string CommandType => ApiDiscriminatorValue;

        /// <summary>
        /// The unit and valid range are not defined here; any int is accepted and serialized.
        /// </summary>
        [JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public int Temperature { get; set; }
    }
}
