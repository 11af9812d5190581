/*
 * Abstract base for every roof command. It mirrors LightCommand, pinning ComponentType to the Roof
 * enum name and Version to "1", sealed for all subclasses.
 */
using Newtonsoft.Json;

namespace Ixdalin.DeviceCommunicator.Dto
{
    public abstract record RoofCommand : ComponentCommand
    {
        private static string ApiDiscriminatorName => nameof(CommandType);
        /// <summary>
        /// Fully qualified because the ComponentType property would otherwise hide the enum of the
        /// same name.
        /// </summary>
        private static string ApiDiscriminatorValue => $"{Ixdalin.DeviceCommunicator.Dto.ComponentType.Roof}";

        [JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public sealed override string ComponentType => ApiDiscriminatorValue;

        [JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public sealed override string Version => "1";
    }
}
