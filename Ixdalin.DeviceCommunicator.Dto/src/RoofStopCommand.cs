/*
 * Payload-free roof command. It only fixes CommandType to the Stop enum name.
 */
using Newtonsoft.Json;

namespace Ixdalin.DeviceCommunicator.Dto
{
    public record RoofStopCommand : RoofCommand
    {
        private static string ApiDiscriminatorValue => $"{RoofCommandType.Stop}";

        [JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public sealed override string CommandType => ApiDiscriminatorValue;
    }
}
