/*
 * A Button subclass whose XAML markup is compiled and loaded by its constructor.
 */
using Microsoft.Maui.Controls.Xaml;

namespace Ixdalin.Mobile.Sense.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class StaticButton : Button
{
    /// <inheritdoc />
    public StaticButton()
    {
        InitializeComponent();
    }
}
