/*
 * Backs a XAML-defined view cell; construction does nothing but load the compiled markup's layout.
 */
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls;

namespace Ixdalin.Mobile.Sense.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SetupSensorInfoStepsViewCell
{
    public SetupSensorInfoStepsViewCell()
    {
        InitializeComponent();
    }
}
