/*
 * Code-behind for a view cell whose content comes only from its XAML.
 */
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls;

namespace Ixdalin.Mobile.Sense.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SetupStepProgressViewCell
{
    public SetupStepProgressViewCell()
    {
        InitializeComponent();
    }
}
