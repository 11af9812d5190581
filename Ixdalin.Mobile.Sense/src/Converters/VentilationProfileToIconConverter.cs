/*
 * Converts a boxed VentilationProfileEnum into a one-character string for display, and supports
 * one-way binding only.
 */
using System.Globalization;
using Ixdalin.Mobile.Sense.Logic.Models.Ventilation;

namespace Ixdalin.Mobile.Sense.Converters;

public class VentilationProfileToIconConverter : IValueConverter
{
    #region IValueConverter implementation

    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        var ventilationProfile = (VentilationProfileEnum)value!;
        switch (ventilationProfile)
        {
            // Unknown, Health and any unlisted value all return the same string, so only Intense
            // and Eco look different.
            case VentilationProfileEnum.Unknown:
                return "\uE93D";
            case VentilationProfileEnum.Health:
                return "\uE93D";
            case VentilationProfileEnum.Intense:
                return "\uE939";
            case VentilationProfileEnum.Eco:
                return "\uE90B";
            default:
                return "\uE93D";
        }
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        return null;
    }

    #endregion
};
