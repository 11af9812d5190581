/*
 * Roof command with no payload of its own. It contributes only the ClearError value for
 * CommandType.
 */
using Newtonsoft.Json;

namespace Ixdalin.DeviceCommunicator.Dto
{
    public record RoofClearErrorCommand : RoofCommand
    {
        private static string ApiDiscriminatorValue => $"{RoofCommandType.ClearError}";

        [JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public sealed override string CommandType => ApiDiscriminatorValue;
    }
}
