/*
 * Code-behind for a cell laid out in XAML, whose markup is compiled at build time.
 */
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Converters;
using Ixdalin.Mobile.Sense.Utils;

namespace Ixdalin.Mobile.Sense.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class DashboardDropdownItemViewCell
{
    public DashboardDropdownItemViewCell()
    {
        // Builds the elements declared in the XAML markup.
        InitializeComponent();
    }
}
