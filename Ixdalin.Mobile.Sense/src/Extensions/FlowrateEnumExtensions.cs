/*
 * Maps each flow-rate unit to the translation key for its label. No translation happens here, so
 * callers resolve the key themselves. The keys are kept in private expression-bodied properties.
 */
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;

namespace Ixdalin.Mobile.Sense.Extensions;

public static class FlowrateEnumExtensions
{
    /// <summary>
    /// Get translation value for RAW flowrate value
    /// </summary>
    /// <returns>translation value based on type of flowrate</returns>
    public static string GetUnitTranslationKey(this FlowrateEnum flowrate)
    {
        // Unlisted enum values return an empty key instead of throwing.
        return flowrate switch
        {
            FlowrateEnum.CubicFeetPerMinute => FlowrateEnumExtensions.TxtFlowrateCfm,
            FlowrateEnum.LiterPerSecond => FlowrateEnumExtensions.TxtFlowrateLs,
            FlowrateEnum.CubicMeterPerHour => FlowrateEnumExtensions.TxtFlowrateM3h,
            _ => string.Empty
        };
    }
    
    
    /// <summary>
    /// These key strings must match entries in the translation resources.
    /// </summary>
    private static string TxtFlowrateCfm => "configuration_country_selection_flowrate_cfm";
    private static string TxtFlowrateLs => "configuration_country_selection_flowrate_ls";
    private static string TxtFlowrateM3h => "configuration_country_selection_flowrate_m3h";
}
