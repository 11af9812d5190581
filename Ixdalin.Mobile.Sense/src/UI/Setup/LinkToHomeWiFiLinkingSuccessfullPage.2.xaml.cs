/*
 * Setup page whose constructor only builds its XAML-declared interface.
 */
namespace Ixdalin.Mobile.Sense.UI.Setup;

public partial class LinkToHomeWiFiLinkingSuccessfullPage : SetupBasePage
{
    public LinkToHomeWiFiLinkingSuccessfullPage()
    {
        InitializeComponent();
    }
}
