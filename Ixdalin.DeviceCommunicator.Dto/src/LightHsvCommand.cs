/*
 * Light colour command in HSV form. CommandType is fixed to the Hsv enum name, and the three
 * components travel as separate required integers.
 */
using Newtonsoft.Json;

namespace Ixdalin.DeviceCommunicator.Dto
{
    public record LightHsvCommand : LightCommand
    {
        private static string ApiDiscriminatorValue => $"{LightCommandType.Hsv}";

        [JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public sealed override string CommandType => ApiDiscriminatorValue;

        /// <summary>
        /// No range is checked for any of the three components, so any int is serialized exactly as
        /// set.
        /// </summary>
        [JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public int Hue { get; set; }

        [JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public int Saturation { get; set; }

        [JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public int Value { get; set; }
    }
}
