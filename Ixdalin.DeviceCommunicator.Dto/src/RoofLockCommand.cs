/*
 * Roof lock command whose CommandType is fixed to the Lock enum name and which carries one
 * boolean.
 */
using Newtonsoft.Json;

namespace Ixdalin.DeviceCommunicator.Dto
{
    public record RoofLockCommand : RoofCommand
    {
        private static string ApiDiscriminatorValue => $"{RoofCommandType.Lock}";

        [JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public sealed override string CommandType => ApiDiscriminatorValue;

        /// <summary>
        /// Being required, a missing Enable fails deserialization rather than defaulting to false.
        /// </summary>
        [JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public bool Enable { get; set; }
    }
}
