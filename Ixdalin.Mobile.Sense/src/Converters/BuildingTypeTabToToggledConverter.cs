using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sense.Converters;

/// <summary>
/// Can be used to change the tabs that are IsToggled based on the SelectedBuildingType.
/// ConverterParameter should contain the BuildingType (as string), defined in page.
/// </summary>
public class BuildingTypeTabToToggledConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        // Enum.TryParse is case-sensitive here, so the XAML parameter must match the member name
        // exactly.
        if (value is not BuildingType selectedIndex || parameter is not string strConverterParameter)
            return false;

        if (!Enum.TryParse(strConverterParameter, out BuildingType converterParameter))
            return false;

        return selectedIndex == converterParameter;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
