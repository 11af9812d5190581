/*
 * Abstract base for every light command. It pins ComponentType to the Light enum name and Version
 * to "1", and seals both so subclasses supply only CommandType and their payload.
 */
using Newtonsoft.Json;

namespace Ixdalin.DeviceCommunicator.Dto
{
    public abstract record LightCommand : ComponentCommand
    {
        private static string ApiDiscriminatorName => nameof(CommandType);
        /// <summary>
        /// Fully qualified because the string property ComponentType would otherwise hide the enum
        /// of the same name.
        /// </summary>
        private static string ApiDiscriminatorValue => $"{Ixdalin.DeviceCommunicator.Dto.ComponentType.Light}";

        [JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public sealed override string ComponentType => ApiDiscriminatorValue;

        [JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public sealed override string Version => "1";
    }
}
