/*
 * Page code-behind whose constructor only builds its XAML-declared layout.
 */
namespace Ixdalin.Mobile.Sense.UI.Main;

using Ixdalin.Mobile.Core.Ui.UI;

public partial class WebBrowserPage : BaseContentPage
{
    public WebBrowserPage()
    {
        // Must run before any code touches the named XAML controls.
        this.InitializeComponent();
    }
}
