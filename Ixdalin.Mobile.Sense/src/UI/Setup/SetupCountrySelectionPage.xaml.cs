namespace Ixdalin.Mobile.Sense.UI.Setup;

/// <summary>
/// The country list of the installation address step; a tapped country goes back to the address.
/// </summary>
public partial class SetupCountrySelectionPage : SetupBasePage
{
    public SetupCountrySelectionPage()
    {
        InitializeComponent();
    }
}
