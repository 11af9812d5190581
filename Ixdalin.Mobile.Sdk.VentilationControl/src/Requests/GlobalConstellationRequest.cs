/*
 * Every member is a small value object, written as its "unit" and "value" under a snake_case key.
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Requests
{
    using Newtonsoft.Json;
    using Ixdalin.Mobile.Sdk.VentilationControl.Models;

    /// <summary>
    /// Global constellation settings to write; only the members that are set are sent, so one call
    /// can change just the name or just the address.
    /// </summary>
    public class GlobalConstellationRequest
    {
        [JsonProperty("icon", NullValueHandling = NullValueHandling.Ignore)]
        public UnitValue Icon { get; set; }

        [JsonProperty("device_name", NullValueHandling = NullValueHandling.Ignore)]
        public UnitValue DeviceName { get; set; }

        [JsonProperty("street", NullValueHandling = NullValueHandling.Ignore)]
        public UnitValue Street { get; set; }

        [JsonProperty("postal_code", NullValueHandling = NullValueHandling.Ignore)]
        public UnitValue PostalCode { get; set; }

        [JsonProperty("city", NullValueHandling = NullValueHandling.Ignore)]
        public UnitValue City { get; set; }

        /// <summary>
        /// Country and LegislationCountry go out under separate keys, "country" and
        /// "legislation_country", so setting one does not send the other.
        /// </summary>
        [JsonProperty("country", NullValueHandling = NullValueHandling.Ignore)]
        public UnitValue Country { get; set; }

        [JsonProperty("legislation_country", NullValueHandling = NullValueHandling.Ignore)]
        public UnitValue LegislationCountry { get; set; }

        [JsonProperty("building_type", NullValueHandling = NullValueHandling.Ignore)]
        public UnitValue BuildingType { get; set; }

        [JsonProperty("room_type", NullValueHandling = NullValueHandling.Ignore)]
        public UnitValue RoomType { get; set; }

        /// <summary>
        /// RoomSize and Occupation use UnitValueInt, so their value is written as a JSON number;
        /// every other member uses UnitValue and writes its value as a string.
        /// </summary>
        [JsonProperty("room_size", NullValueHandling = NullValueHandling.Ignore)]
        public UnitValueInt RoomSize { get; set; }

        [JsonProperty("occupation", NullValueHandling = NullValueHandling.Ignore)]
        public UnitValueInt Occupation { get; set; }

        /// <summary>
        /// Even this yes/no setting is sent as text in a UnitValue, not as a JSON boolean.
        /// </summary>
        [JsonProperty("ventilation_possible", NullValueHandling = NullValueHandling.Ignore)]
        public UnitValue VentilationPossible { get; set; }
    }
}
