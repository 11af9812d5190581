/*
 * Code-behind for a XAML page built on BaseContentPage; its constructor only loads the compiled
 * XAML layout.
 */
using Ixdalin.Mobile.Core.Ui.UI;

namespace Ixdalin.Mobile.Sense.UI.Settings.VisualisationSetup;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SenseRepeatLedFeedbackPage : BaseContentPage
{
    public SenseRepeatLedFeedbackPage()
    {
        InitializeComponent();
    }
}
