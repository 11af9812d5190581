namespace Ixdalin.Mobile.Sense.Controls;

/// <summary>
/// The company address of the sign-up form (a CompanyAddressDetailsCell): postal code and city
/// with the matching cities to pick from, street, house number, PO box and phone number.
/// </summary>
public partial class CompanyAddressDetails : ContentView
{
    public CompanyAddressDetails()
    {
        InitializeComponent();
    }
}
