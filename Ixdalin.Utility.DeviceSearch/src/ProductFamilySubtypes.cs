namespace Ixdalin.Utility.DeviceSearch
{
    /// <summary>
    /// Values assigned to ProductFamilySubType by IxdalinDevice.FixUp.
    /// </summary>
    public static class ProductFamilySubtypes
    {
        public const string Glue = "GLUE";
        public const string Sense = "SENSE";
        public const string Waves = "WAVES";
        public const string HealthboxGo = "HEALTHBOX_GO";
    }
}
