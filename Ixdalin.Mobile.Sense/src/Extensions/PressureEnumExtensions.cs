using Ixdalin.Mobile.Sense.Logic.Models.Configuration;

namespace Ixdalin.Mobile.Sense.Extensions;

public static class PressureEnumExtensions
{
    /// <summary>
    /// Get translation value for RAW pressure value
    /// </summary>
    /// <returns>translation value based on type of Pressure</returns>
    public static string GetUnitTranslationKey(this PressureEnum pressure)
    {
        return pressure switch
        {
            PressureEnum.Pascal => PressureEnumExtensions.TxtPressurePa,
            PressureEnum.WaterColumn => PressureEnumExtensions.TxtPressureInwc,
            _ => string.Empty
        };
    }

    private static string TxtPressurePa => "configuration_country_selection_pressure_pa";
    private static string TxtPressureInwc => "configuration_country_selection_pressure_inwc";
}
