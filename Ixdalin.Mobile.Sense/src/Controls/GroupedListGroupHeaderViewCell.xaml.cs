/*
 * A MAUI list cell whose view comes from XAML compiled at build time.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Ixdalin.Mobile.Sense.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class GroupedListGroupHeaderViewCell : ViewCell
{
    public GroupedListGroupHeaderViewCell()
    {
        // Builds the cell's XAML-declared view; its content is unset until this runs.
        InitializeComponent();
    }
}
