/*
 * Light colour command in RGB form. CommandType is fixed to the Rgb enum name, and each channel is
 * a separate required integer.
 */
using Newtonsoft.Json;

namespace Ixdalin.DeviceCommunicator.Dto
{
    public record LightRgbCommand : LightCommand
    {
        private static string ApiDiscriminatorValue => $"{LightCommandType.Rgb}";

        [JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public sealed override string CommandType => ApiDiscriminatorValue;

        /// <summary>
        /// Nothing here bounds the channels, so values outside any expected colour range pass
        /// through unchanged.
        /// </summary>
        [JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public int Red { get; set; }

        [JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public int Green { get; set; }

        [JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public int Blue { get; set; }
    }
}
