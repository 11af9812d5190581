/*
 * Code-behind for the support FAQ page; its constructor does nothing but build the XAML-defined
 * layout.
 */
using Ixdalin.Mobile.Core.Ui.UI;

namespace Ixdalin.Mobile.Sense.UI.Support;

public partial class SupportFaqPage : BaseContentPage
{
    public SupportFaqPage()
    {
        InitializeComponent();
    }
}
