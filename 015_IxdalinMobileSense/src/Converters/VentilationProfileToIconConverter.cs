using System.Globalization;
using Ixdalin.Mobile.Core.Ui.Converters.Base;
using Ixdalin.Mobile.Sense.Logic.Models.Ventilation;

namespace Ixdalin.Mobile.Sense.Converters;

public class VentilationProfileToIconConverter : IValueConverter
{
    #region IValueConverter implementation

    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // A null or non-VentilationProfileEnum value throws; only unlisted enum values reach the
        // default.
        var ventilationProfile = (VentilationProfileEnum)value!;
        switch (ventilationProfile)
        {
            // Invalid, Healthy and any unlisted profile all show the same glyph.
            case VentilationProfileEnum.Invalid:
                return "\uE93D";
            case VentilationProfileEnum.Healthy:
                return "\uE93D";
            case VentilationProfileEnum.Break:
                return "\uE939";
            case VentilationProfileEnum.NotHome:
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
