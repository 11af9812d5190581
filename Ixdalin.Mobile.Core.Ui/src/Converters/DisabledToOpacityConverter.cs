/*
 * Binding converter that dims an element when the bound bool is true. True gives the parameter, or
 * 0.3 when no parameter is given, and false gives full opacity 1.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Ixdalin.Mobile.Core.Ui.Converters
{
    public class DisabledToOpacityConverter : IValueConverter
    {
        private const double DefaultDisabledOpacity = 0.3;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is unboxed to bool, so a non-bool value throws InvalidCastException and
            // null throws NullReferenceException.
            if (!(bool)value)
            {
                return 1;
            }

            if (parameter == null)
            {
                return DefaultDisabledOpacity;
            }

            return parameter;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
