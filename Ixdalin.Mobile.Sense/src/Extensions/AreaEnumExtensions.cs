using Ixdalin.Mobile.Sense.Logic.Models.Configuration;

namespace Ixdalin.Mobile.Sense.Extensions;

public static class AreaEnumExtensions
{
    /// <summary>
    /// Get translation value for RAW area value
    /// </summary>
    /// <returns>translation value based on type of Area</returns>
    public static string GetUnitTranslationKey(this AreaEnum area)
    {
        // Values other than Metric and Imperial give an empty string instead of a key.
        return area switch
        {
            AreaEnum.SquareMeters => AreaEnumExtensions.TxtAreaM2,
            AreaEnum.SquareFeet => AreaEnumExtensions.TxtFlowrateFt2,
            _ => string.Empty
        };
    }
    
    
    private static string TxtAreaM2 => "configuration_country_selection_area_m2";
    private static string TxtFlowrateFt2 => "configuration_country_selection_area_ft2";
}
