/*
 * Holds one device's JSON reply to the discovery query, with JsonProperty attributes mapping the
 * reply's keys to properties. After deserialization, FixUp normalizes the type, subtype and
 * warranty fields before the device is listed or published.
 */
using Newtonsoft.Json;

namespace Ixdalin.Utility.DeviceSearch.Models
{
    public class IxdalinDevice
    {
        [JsonProperty("Device")]
        public string DeviceType { get; set; }

        [JsonProperty("Firmwareversion")]
        public string FirmwareVersion { get; set; }

        [JsonProperty("IP")]
        public string IpAddress { get; set; }

        [JsonProperty("MAC")]
        public string MAC { get; set; }

        [JsonProperty("serial")]
        public string SerialNumber { get; set; }

        [JsonProperty("warranty_number")]
        public string WarrantyNumber { get; set; }

        [JsonProperty("scope")]
        public string Scope { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        public string ProductFamily { get; set; }

        [JsonProperty("subtype")]
        public string ProductFamilySubType { get; set; }

        [JsonProperty("product name")]
        public string ProductName { get; set; }

        /// <summary>
        /// Called once per accepted reply. The comparisons are exact and case-sensitive, so a reply
        /// whose type differs only in case gets no subtype.
        /// </summary>
        public void FixUp()
        {
            // Copied before any rewrite, so a SENSE_GLUE device keeps ProductFamily "SENSE_GLUE"
            // while its DeviceType becomes SENSE.
            ProductFamily = DeviceType;

            if (DeviceType == DeviceTypes.Skye)
            {
                WarrantyNumber = "NA";
            }

            if (DeviceType == DeviceTypes.Sense)
            {
                ProductFamilySubType = ProductFamilySubtypes.Sense;
            }

            if (DeviceType == DeviceTypes.Waves)
            {
                ProductFamilySubType = ProductFamilySubtypes.Waves;
            }

            if (DeviceType == DeviceTypes.HealthboxGo)
            {
                ProductFamilySubType = ProductFamilySubtypes.HealthboxGo;
            }

            // Example: type SENSE_GLUE becomes DeviceType SENSE, subtype GLUE, and its Description
            // is overwritten with SENSE_GLUE.
            if (DeviceType == DeviceTypes.SenseGlue)
            {
                DeviceType = DeviceTypes.Sense;
                ProductFamilySubType = ProductFamilySubtypes.Glue;
                Description = DeviceTypes.SenseGlue;
            }
        }
    }
}
