/*
 * Upper-case type names that callers pass as search filters and that IxdalinDevice.FixUp compares
 * against a reply's device type.
 */
namespace Ixdalin.Utility.DeviceSearch
{
    public class DeviceTypes
    {
        public const string HealthBox3 = "HEALTHBOX3";
        public const string Waves = "WAVES";
        public const string Sense = "SENSE";
        public const string Main = "MAIN";
        public const string Skye = "SKYE";
        public const string Skye2 = "SKYE2";
        public const string SenseGlue = "SENSE_GLUE";
        public const string HealthboxGo = "HEALTHBOX_GO";
    }
}
