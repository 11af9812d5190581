/*
 * A MAUI list cell whose views come from compiled XAML and are built when it is constructed.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Ixdalin.Mobile.Sense.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class GroupedListHorizontalSliderViewCell : ViewCell
{
    public GroupedListHorizontalSliderViewCell()
    {
        // Creates the views declared in XAML, so named elements are unset until this runs.
        InitializeComponent();
    }
}
