/*
 * Code-behind for a cell whose layout comes from XAML compiled at build time.
 */
using Microsoft.Maui.Controls.Xaml;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Converters;

namespace Ixdalin.Mobile.Sense.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class GroupedListZoneTypeViewCell
{
    public GroupedListZoneTypeViewCell()
    {
        // Without this call, none of the elements declared in the markup are created.
        InitializeComponent();
    }
}
