/*
 * Code-behind for a list cell whose visual content is declared in its compiled XAML.
 */
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Converters;

namespace Ixdalin.Mobile.Sense.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class GroupedListButtonViewCell : ViewCell
{
    public GroupedListButtonViewCell()
    {
        // Builds the XAML-declared view; skipping it leaves the cell empty.
        InitializeComponent();
    }
}
