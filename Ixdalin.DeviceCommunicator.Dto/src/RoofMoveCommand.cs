/*
 * Roof movement command pairing a RoofAction with a double Value. Nullable annotations are turned
 * off for this file.
 */
using Newtonsoft.Json;

#nullable disable

namespace Ixdalin.DeviceCommunicator.Dto
{
    public record RoofMoveCommand : RoofCommand
    {
        private static string ApiDiscriminatorValue => $"{RoofCommandType.Move}";

        [JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public sealed override string CommandType => ApiDiscriminatorValue;

        /// <summary>
        /// As a required member, Action must be present in the JSON; the enum type itself is
        /// defined elsewhere.
        /// </summary>
        [JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public RoofAction Action { get; set; }

        [JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public double Value { get; set; }
    }
}
