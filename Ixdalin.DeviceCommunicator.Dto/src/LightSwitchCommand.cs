/*
 * Light on/off command whose CommandType is fixed to the Switch enum name and which carries one
 * boolean.
 */
using Newtonsoft.Json;

namespace Ixdalin.DeviceCommunicator.Dto
{
    public record LightSwitchCommand : LightCommand
    {
        private static string ApiDiscriminatorValue => $"{LightCommandType.Switch}";

        [JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public sealed override string CommandType => ApiDiscriminatorValue;

        /// <summary>
        /// Because Enable is required, JSON without it fails to deserialize instead of silently
        /// becoming false.
        /// </summary>
        [JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public bool Enable { get; set; }
    }
}
