/*
 * Payload-free roof command. Subclassing only sets CommandType to the Identify enum name.
 */
using Newtonsoft.Json;

namespace Ixdalin.DeviceCommunicator.Dto
{
    public record RoofIdentifyCommand : RoofCommand
    {
        private static string ApiDiscriminatorValue => $"{RoofCommandType.Identify}";

        [JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public sealed override string CommandType => ApiDiscriminatorValue;
    }
}
