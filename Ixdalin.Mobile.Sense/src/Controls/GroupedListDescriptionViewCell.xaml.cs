/*
 * Code-behind for a list ViewCell whose layout and bindings are defined in compiled XAML.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Ixdalin.Mobile.Sense.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class GroupedListDescriptionViewCell : ViewCell
{
    public GroupedListDescriptionViewCell()
    {
        // Builds the XAML-declared views; without this call the cell renders empty.
        InitializeComponent();
    }
}
