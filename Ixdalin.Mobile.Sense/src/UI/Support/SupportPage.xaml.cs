/*
 * Code-behind for the support page; its constructor does nothing but build the XAML-defined
 * layout.
 */
using Ixdalin.Mobile.Core.Ui.UI;

namespace Ixdalin.Mobile.Sense.UI.Support;

public partial class SupportPage : BaseContentPage
{
    public SupportPage()
    {
        InitializeComponent();
    }
}
