/*
 * Meter-to-foot and pascal-to-water-column factors, plus the 24-hour and 12-hour time format
 * patterns.
 */
namespace Ixdalin.Mobile.Sense.Logic.Constants;

public static class UnitConversionConstants
{
    public const double MeterToFoot = 3.2808399200439453;
    public const double PascalToWaterColumn = 0.010197161696851254;

    public const string HourFormat24h = "HH:mm";
    public const string HourFormat12h = "h:mm tt";
}
