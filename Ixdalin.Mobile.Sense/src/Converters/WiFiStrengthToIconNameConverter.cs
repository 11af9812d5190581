/*
 * Maps a boxed WifiStrengthEnum to an image resource name for binding, one way only.
 */
using System.Globalization;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;

namespace Ixdalin.Mobile.Sense.Converters;

public class WiFiStrengthToIconNameConverter : IValueConverter
{
    #region IValueConverter implementation

    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        var wifiStrength = (WifiStrengthEnum)value!;
        switch (wifiStrength)
        {
            case WifiStrengthEnum.None:
                return "ic_wifi_none";
            case WifiStrengthEnum.Weak:
                return "ic_wifi_weak";
            case WifiStrengthEnum.Fair:
                // Fair maps to the "medium" resource name rather than to one named after Fair.
                return "ic_wifi_medium";
            case WifiStrengthEnum.Strong:
                return "ic_wifi_strong";
            default:
                // Values without a case give an empty name, so no image resolves.
                return string.Empty;
        }
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        return null;
    }

    #endregion
}
