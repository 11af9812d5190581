namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// Serialized as the member name, so renaming a member changes the JSON the server receives or
    /// must send.
    /// </summary>
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    public enum DeviceMeasurementStateEnum
    {
        /// <summary>
        /// Device is created in database
        /// </summary>
        Created,

        /// <summary>
        /// Device is connected
        /// </summary>
        Connected,

        /// <summary>
        /// Device is installed with success
        /// </summary>
        InstalledWithSuccess,

        /// <summary>
        /// Device is installed with errors
        /// </summary>
        InstalledWithErrors
    }
}
