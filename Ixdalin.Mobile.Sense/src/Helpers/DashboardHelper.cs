using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Models;

namespace Ixdalin.Mobile.Sense.Helpers;

/// <summary>
/// Helper class for dashboard
/// </summary>
public static class DashboardHelper
{
    /// <summary>
    /// Get the icon by name
    /// </summary>
    /// <param name="iconName">the name of the icon</param>
    /// <returns>the icon</returns>
    public static string GetEventIcon(string iconName)
    {
        // Lower-casing first makes the match case-insensitive, so "CO2" and "co2" give the same
        // glyph. A null name throws here.
        iconName = iconName.ToLowerInvariant();
        // Several names share a glyph with the SensorType of the same meaning in
        // GetSensorTypeIcon, for example "h2o" with Humidity and "co2" with CO2. Change both maps
        // together. Unknown names fall back to the default glyph.
        return iconName switch
        {
            "concentration_eco" => "\uE93D",
            "h2o" => "\uE957",
            "co2" => "\uE959",
            "voc" => "\uE917",
            "airflow" => "\uE938",
            "noise" => "\uE92A",
            "lux" => "\uE944",
            "boost" or "relax" => "\uE94F",
            "temperature" => "\uE965",
            "aqi" or "comfort" => "\uE935",
            _ => "\uE905"
        };
    }

    /// <summary>
    /// Gets the icon for a specific sensor type.
    /// </summary>
    /// <param name="type">The sensor type to get the icon for.</param>
    /// <returns>The icon as a string.</returns>
    public static string GetSensorTypeIcon(SensorType type)
    {
        // The four dust sizes share one glyph, as do ComfortIndex and AirQualityIndex. Any type
        // not listed gets the same default glyph as GetEventIcon.
        return type switch
        {
            SensorType.H2o => "\uE957",
            SensorType.Co2 => "\uE959",
            SensorType.Voc => "\uE917",
            SensorType.Airflow => "\uE938",
            SensorType.Temperature => "\uE965",
            SensorType.Lux => "\uE944",
            SensorType.Noise => "\uE92A",
            SensorType.ComfortIndex or SensorType.ZoneAqi => "\uE935",
            SensorType.DustMass10 or SensorType.DustMass1_0 or SensorType.DustMass2_5 or SensorType.DustMass4_0 => "\uE920",
            _ => "\uE905"
        };
    }

    /// <summary>
    /// Gets the translation key of the name of the sensor type.
    /// </summary>
    /// <param name="type">The sensor type.</param>
    /// <returns>The translation key of the name of the sensor type.</returns>
    public static string GetSensorNameTranslationKey(SensorType type)
    {
        // Unknown types fall back to the "room_type_other" key, so callers always get a key to
        // translate, never an empty string.
        return type switch
        {
            SensorType.H2o => "dashboard_sensor_info_popup_h2o_title",
            SensorType.Co2 => "dashboard_sensor_info_popup_co2_title",
            SensorType.Voc => "dashboard_sensor_info_popup_voc_title",
            SensorType.Airflow => "dashboard_sensor_info_popup_airflow_title",
            SensorType.Temperature => "dashboard_sensor_info_popup_temperature_title",
            SensorType.Lux => "dashboard_sensor_info_popup_illumination_title",
            SensorType.Noise => "dashboard_sensor_info_popup_noise_title",
            SensorType.ComfortIndex => "dashboard_sensor_info_popup_comfort_index_title",
            SensorType.ZoneAqi => "dashboard_sensor_info_popup_air_quality_index_title",
            SensorType.DustMass1_0 => "dashboard_sensor_dust_mass_1_0_title",
            SensorType.DustMass2_5 => "dashboard_sensor_dust_mass_2_5_title",
            SensorType.DustMass4_0 => "dashboard_sensor_dust_mass_4_0_title",
            SensorType.DustMass10 => "dashboard_sensor_dust_mass_10_title",
            _ => "room_type_other"
        };
    }
    
    /// <summary>
    /// Gets the short description translation key of the sensor type.
    /// </summary>
    /// <param name="type">The sensor type.</param>
    /// <returns>The short description translation key of the sensor type.</returns>
    public static string GetSensorShortDescriptionTranslationKey(SensorType type)
    {
        // ComfortIndex and unknown types give an empty string instead of a key, so callers must
        // handle a missing description. The dust types use "_subtitle" keys, not the
        // "_short_description" pattern.
        return type switch
        {
            SensorType.H2o => "dashboard_sensor_info_popup_h2o_short_description",
            SensorType.Co2 => "dashboard_sensor_info_popup_co2_short_description",
            SensorType.Voc => "dashboard_sensor_info_popup_voc_short_description",
            SensorType.Airflow => "dashboard_sensor_info_popup_airflow_short_description",
            SensorType.Temperature => "dashboard_sensor_info_popup_temperature_short_description",
            SensorType.Lux => "dashboard_sensor_info_popup_illumination_short_description",
            SensorType.Noise => "dashboard_sensor_info_popup_noise_short_description",
            SensorType.ComfortIndex => string.Empty,
            SensorType.ZoneAqi => "dashboard_sensor_info_popup_air_quality_index_short_description",
            SensorType.DustMass1_0 => "dashboard_sensor_dust_mass_1_0_subtitle",
            SensorType.DustMass2_5 => "dashboard_sensor_dust_mass_2_5_subtitle",
            SensorType.DustMass4_0 => "dashboard_sensor_dust_mass_4_0_subtitle",
            SensorType.DustMass10 => "dashboard_sensor_dust_mass_10_subtitle",
            _ => string.Empty
        };
    }

    /// <summary>
    /// Gets the parameter name for a specific sensor type.
    /// </summary>
    /// <param name="type">The sensor type to get the parameter name for.</param>
    /// <returns>The parameter name as a string.</returns>
    public static string GetParameterNameForSensorType(SensorType type)
    {
        // CO2 and VOC both map to "concentration", so the parameter name alone does not tell them
        // apart. AirQualityIndex and unknown types give an empty string.
        return type switch
        {
            SensorType.Airflow => "fancontroller",
            SensorType.Temperature => "temperature",
            SensorType.H2o => "humidity",
            SensorType.Co2 or SensorType.Voc => "concentration",
            SensorType.DustMass10 => "pm10",
            SensorType.DustMass1_0 => "pm1_0",
            SensorType.DustMass2_5 => "pm2_5",
            SensorType.DustMass4_0 => "pm4_0",
            SensorType.Lux => "lux",
            SensorType.Noise => "level",
            SensorType.ComfortIndex => "general",
            _ => string.Empty
        };
    }
}
