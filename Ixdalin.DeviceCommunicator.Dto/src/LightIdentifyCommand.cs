/*
 * Light command with no payload of its own. It adds only the Identify value for CommandType to
 * what LightCommand supplies.
 */
using Newtonsoft.Json;

namespace Ixdalin.DeviceCommunicator.Dto
{
    public record LightIdentifyCommand : LightCommand
    {
        private static string ApiDiscriminatorValue => $"{LightCommandType.Identify}";

        [JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public sealed override string CommandType => ApiDiscriminatorValue;
    }
}
