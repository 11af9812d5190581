using System.Globalization;
using Ixdalin.Mobile.Core.Ui.Converters.Base;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sense.Converters;

public class SensorTypeToIconConverter : IValueConverter
{
    #region IValueConverter implementation

    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // The value must be a boxed SensorType; a null or other type throws here rather than
        // falling to the default.
        var sensorType = (SensorType)value!;
        switch (sensorType)
        {
            case SensorType.Humidity:
                return "\uE959";
            case SensorType.Co2:
                return "\uE917";
            case SensorType.Pm25:
                return "\uE965";
            case SensorType.Pm10:
                return "\uE957";
            case SensorType.Hno2:
                return "\uE938";
            case SensorType.AirQuality:
                return "\uE944";
            case SensorType.Noise:
                return "\uE92A";
            // These four kinds share one glyph, so a change to it alters all of them.
            case SensorType.Voc:
            case SensorType.VocCo2:
            case SensorType.Aqi:
            case SensorType.Aqi25Pm:
                return "\uE920";
            case SensorType.Temperature:
            case SensorType.TemperatureExt:
                return "\uE935";
            // Unlisted kinds get an empty string, so the label shows nothing instead of failing.
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// One-way only; binding back always yields null.
    /// </summary>
    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        return null;
    }

    #endregion
}
