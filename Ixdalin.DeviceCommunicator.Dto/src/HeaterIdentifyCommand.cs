/*
 * Represents the heater command whose serialized commandType discriminator is always the name of
 * the Identify enum member.
 */
namespace Ixdalin.DeviceCommunicator.Dto
{
    /// <summary>
    /// Identify command.
    /// </summary>
    [Newtonsoft.Json.JsonObject(ItemNullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
    public record HeaterIdentifyCommand : HeaterCommand
    {
        /// <summary>
        /// Built from the enum member's name on each access, so renaming that member changes the
        /// serialized discriminator.
        /// </summary>
        private static string ApiDiscriminatorValue => HeaterCommandType.Identify.ToString();

        /// <summary>
        /// Gets the device command type.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("commandType", Required = Newtonsoft.Json.Required.Default)]
        public sealed override string CommandType => ApiDiscriminatorValue;
    }
}
