/*
 * Checks the opacity converters against a table of flag, parameter and expected result.
 */
using System.Globalization;
using Ixdalin.Mobile.Core.Ui.Converters;
using Microsoft.Maui.Controls;

namespace Ixdalin.Mobile.Tests.CoreUi;

public class ConverterTests
{
    /// <summary>
    /// A true flag gives 1 and a false flag gives 0.3 by default, or the parameter value such as
    /// 0.5; DisabledToOpacityConverter inverts the mapping.
    /// </summary>
    public static TheoryData<IValueConverter, object, object?, object> Cases => new()
    {
        { new EnabledToOpacityConverter(), true, null, 1 },
        { new EnabledToOpacityConverter(), false, null, 0.3 },
        { new EnabledToOpacityConverter(), false, 0.5, 0.5 },
        { new DisabledToOpacityConverter(), true, null, 0.3 },
        { new DisabledToOpacityConverter(), false, null, 1 },
    };

    [Theory]
    [MemberData(nameof(Cases))]
    public void Convert_MapsTheBoundFlag(IValueConverter converter, object value, object? parameter, object expected)
    {
        Assert.Equal(expected, converter.Convert(value, typeof(object), parameter, CultureInfo.InvariantCulture));
    }
}
