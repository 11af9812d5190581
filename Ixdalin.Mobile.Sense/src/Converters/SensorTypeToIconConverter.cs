/*
 * Converts a boxed SensorType into a fixed one-character string for display, with one string for
 * each of nine listed sensor types. The conversion is one-way only.
 */
using System.Globalization;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sense.Converters;

public class SensorTypeToIconConverter : IValueConverter
{
    #region IValueConverter implementation

    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // The value must be a boxed SensorType; the cast throws on null or on another type.
        var sensorType = (SensorType)value!;
        switch (sensorType)
        {
            case SensorType.H2o:
                return "\uE959";
            case SensorType.Co2:
                return "\uE917";
            case SensorType.DustMass2_5:
                return "\uE965";
            case SensorType.DustMass10:
                return "\uE957";
            case SensorType.Airflow:
                return "\uE938";
            case SensorType.ZoneAqi:
                return "\uE944";
            case SensorType.Noise:
                return "\uE92A";
            case SensorType.Voc:
                return "\uE920";
            case SensorType.Temperature:
                return "\uE935";
            default:
                // Sensor types without a case get an empty string, so nothing is drawn.
                return string.Empty;
        }
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // Always null, so two-way bindings cannot write back.
        return null;
    }

    #endregion
}
