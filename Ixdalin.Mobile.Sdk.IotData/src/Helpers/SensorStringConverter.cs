/*
 * Maps sensor identifiers from several naming schemes onto SensorType, and maps SensorType back to
 * one parameter name per type. ToSensorType first tries exact matches on the lowercased input,
 * then falls back to ordered substring checks, ending in Unknown when nothing matches. Every name
 * ToParameterString returns maps back to the same type through ToSensorType.
 */
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sdk.IotData.Helpers
{
    internal static class SensorStringConverter
    {
        public static SensorType ToSensorType(this string sensorString)
        {
            // Lowercasing with the invariant culture makes every match case-insensitive, so
            // "IndoorRH" and "indoorrh" both give H2o. A null input throws NullReferenceException
            // here, and an empty string falls through to Unknown.
            switch (sensorString.ToLowerInvariant())
            {
                case "airflow":
                case "(airflow)[0]":
                    return SensorType.Airflow;
                case "co2_concentration":
                case "indoorco2_concentration":
                case "(co2)[0](esp)[esp](concentration)":
                    return SensorType.Co2;
                case "relative_humidity":
                case "indoorrh":
                case "(rh)[0](esp)[esp](humidity)":
                    return SensorType.H2o;
                case "indoortemperature":
                case "temperature":
                case "(temp)[0](esp)[esp](temperature)":
                    return SensorType.Temperature;
                case "voc_v3_cloud":
                case "(voc_v2)[0]":
                case "(voc_v3)[0]":
                case "voc_concentration":
                case "indoorvoc_concentration":
                case "indoorvoc_concentration_maximum":
                    return SensorType.Voc;
                case "(dust)[0](esp)[esp](pm10)":
                case "particulate_matter_mass_concentration_10":
                case "dust_pm10_mass_concentration":
                case "dust_mass_concentration10":
                    return SensorType.DustMass10;
                case "(dust)[0](esp)[esp](pm1_0)":
                case "particulate_matter_mass_concentration_1p0":
                case "dust_pm1p0_mass_concentration":
                case "dust_mass_concentration1_0":
                    return SensorType.DustMass1_0;
                case "(dust)[0](esp)[esp](pm2_0)":
                case "particulate_matter_mass_concentration_2p5":
                case "dust_pm2p5_mass_concentration":
                case "dust_mass_concentration2_5":
                    return SensorType.DustMass2_5;
                case "(dust)[0](esp)[esp](pm4_0)":
                case "particulate_matter_mass_concentration_4p0":
                case "dust_pm4_mass_concentration":
                case "dust_mass_concentration4_0":
                    return SensorType.DustMass4_0;
                case "light_illuminance":
                case "indoorlight_lux":
                case "(light)[0](esp)[esp](lux)":
                    return SensorType.Lux;
                case "sound_level":
                case "indoorsoundlevel":
                case "(sound)[0](esp)[esp](level)":
                    return SensorType.Noise;
                case "comfortindex":
                case "indoorci_general":
                case "indoor_air_comfort_index":
                case "ixdalin_comfort_index":
                case "(comfort_idx)[0](esp)[esp](general)":
                    return SensorType.ComfortIndex;
                // Only this exact name is listed for Pollution; other names reach it through the
                // fallback when they contain "pollution".
                case "indoor_pollution_index":
                    return SensorType.Pollution;
                case "indoor_air_quality_index":
                case "indooraqindex":
                case "indoor_air_quality":
                case "zoneaqi":
                    return SensorType.ZoneAqi;
                // Reached only when no exact name matched. The checks run top to bottom and the
                // first hit wins, so "airflow_co2" gives Co2, and "outdoor_temperature_max" gives
                // Temperature. "rh" is tested as a bare substring, so any remaining name with
                // those two letters in a row becomes H2o unless co2, temp or airflow matched
                // first. "pm4" already covers "pm4_0", and "pm10" is checked only after the pm1,
                // pm2 and pm4 forms.
                default:
                    if (sensorString.ToLowerInvariant().Contains("co2"))
                        return SensorType.Co2;
                    else if (sensorString.ToLowerInvariant().Contains("temp"))
                        return SensorType.Temperature;
                    else if (sensorString.ToLowerInvariant().Contains("airflow"))
                        return SensorType.Airflow;
                    else if (sensorString.ToLowerInvariant().Contains("humidity") || sensorString.ToLowerInvariant().Contains("rh"))
                        return SensorType.H2o;
                    else if (sensorString.ToLowerInvariant().Contains("voc"))
                        return SensorType.Voc;
                    else if (sensorString.ToLowerInvariant().Contains("sound") || sensorString.ToLowerInvariant().Contains("noise"))
                        return SensorType.Noise;
                    else if (sensorString.ToLowerInvariant().Contains("light") || sensorString.ToLowerInvariant().Contains("lux"))
                        return SensorType.Lux;
                    else if (sensorString.ToLowerInvariant().Contains("pm1_0") || sensorString.ToLowerInvariant().Contains("pm1p0"))
                        return SensorType.DustMass1_0;
                    else if (sensorString.ToLowerInvariant().Contains("pm2_0") || sensorString.ToLowerInvariant().Contains("pm2p5"))
                        return SensorType.DustMass2_5;
                    else if (sensorString.ToLowerInvariant().Contains("pm4_0") || sensorString.ToLowerInvariant().Contains("pm4"))
                        return SensorType.DustMass4_0;
                    else if (sensorString.ToLowerInvariant().Contains("pm10"))
                        return SensorType.DustMass10;
                    else if (sensorString.ToLowerInvariant().Contains("pollution"))
                        return SensorType.Pollution;
                    else
                        return SensorType.Unknown;
            }
        }

        /// <summary>
        /// Gives one canonical parameter name per type. Each name round-trips through ToSensorType
        /// to the same type: "pollution" reaches Pollution only through the substring fallback, and
        /// "unknown" passes every check to Unknown.
        /// </summary>
        public static string ToParameterString(this SensorType sensor)
        {
            // Any value not listed, including Unknown, yields "unknown".
            switch (sensor)
            {
                case SensorType.Airflow:
                    return "airflow";
                case SensorType.Co2:
                    return "indoorCO2_concentration";
                case SensorType.H2o:
                    return "indoorRH";
                case SensorType.Temperature:
                    return "indoorTemperature";
                case SensorType.Voc:
                    return "indoorVOC_concentration";
                case SensorType.DustMass10:
                    return "dust_mass_concentration10";
                case SensorType.DustMass1_0:
                    return "dust_mass_concentration1_0";
                case SensorType.DustMass2_5:
                    return "dust_mass_concentration2_5";
                case SensorType.DustMass4_0:
                    return "dust_mass_concentration4_0";
                case SensorType.Lux:
                    return "indoorLight_lux";
                case SensorType.Noise:
                    return "indoorSoundLevel";
                case SensorType.ComfortIndex:
                    return "comfortIndex";
                case SensorType.Pollution:
                    return "pollution";
                case SensorType.ZoneAqi:
                    return "zoneAqi";
                default:
                    return "unknown";
            }
        }
    }
}
