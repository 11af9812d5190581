namespace Ixdalin.Mobile.Sense.UI.Onboarding;

/// <summary>
/// The country list of the sign-up form; a tapped country goes back to the form.
/// </summary>
public partial class CountrySelectionPage : ContentPage
{
    public CountrySelectionPage()
    {
        InitializeComponent();
    }
}
