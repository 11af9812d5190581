namespace Ixdalin.Mobile.Sense.UI.Setup;

/// <summary>
/// The installation address step: client, country, postal code and city (with the matching cities
/// to pick from), street, house number and PO box.
/// </summary>
public partial class ConfigurationLocationPage : SetupBasePage
{
    public ConfigurationLocationPage()
    {
        InitializeComponent();
    }
}
