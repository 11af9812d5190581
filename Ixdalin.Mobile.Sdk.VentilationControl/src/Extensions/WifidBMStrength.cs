/*
 * Maps a dBm reading to a strength level from 0 to 4 once, at construction, and exposes it as a
 * WifiStrengthEnum.
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Extensions
{
    using Ixdalin.Mobile.Sdk.VentilationControl.Enums;

    public class WifidBmStrength
    {
        private readonly double strength;

        public WifidBmStrength(double dBm)
        {
            // Bounds are checked from strongest down and are inclusive. For example, -85 fails -70
            // but passes -90, giving 3, and anything below -150 gives 0.
            if (dBm >= -70)
            {
                strength = 4;
                return;
            }

            if (dBm >= -90)
            {
                strength = 3;
                return;
            }

            if (dBm >= -110)
            {
                strength = 2;
                return;
            }

            if (dBm >= -150)
            {
                strength = 1;
                return;
            }

            strength = 0;
        }

        public WifiStrengthEnum GetStrength()
        {
            // The stored value is always a whole number from 0 to 4.
            return (WifiStrengthEnum)strength;

        }
    }
}
