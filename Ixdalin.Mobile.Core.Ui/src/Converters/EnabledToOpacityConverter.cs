/*
 * Binding converter with the opposite mapping of DisabledToOpacityConverter. A true value gives
 * opacity 1, while false gives the parameter, or 0.3 if the parameter is null.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Ixdalin.Mobile.Core.Ui.Converters
{
    public class EnabledToOpacityConverter : IValueConverter
    {
        private const double DefaultDisabledOpacity = 0.3;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(bool)value)
            {
                if (parameter == null)
                {
                    return DefaultDisabledOpacity;
                }

                // The parameter object is returned as given, with no parsing or range check.
                return parameter;
            }

            return 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
