/*
 * Code-behind for a page built on ModalContentPage; its constructor only loads the compiled XAML
 * layout.
 */
using Ixdalin.Mobile.Sense.Controls;

namespace Ixdalin.Mobile.Sense.UI.Settings.VisualisationSetup;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SettingsVisualisationSetupPage : ModalContentPage
{
    public SettingsVisualisationSetupPage()
    {
        InitializeComponent();
    }
}
