/*
 * Thin code-behind whose constructor loads the compiled XAML that defines this view cell's
 * content.
 */
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls;

namespace Ixdalin.Mobile.Sense.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SetupStyleableLabelsWithImagesViewCell
{
    public SetupStyleableLabelsWithImagesViewCell()
    {
        InitializeComponent();
    }
}
