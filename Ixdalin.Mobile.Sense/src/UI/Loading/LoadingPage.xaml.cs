/*
 * Shows a popup with a caller-supplied message that a tap outside cannot close; Dismiss closes it.
 */
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls.Xaml;

namespace Ixdalin.Mobile.Sense.UI.Loading;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class LoadingPage : Popup
{
    public LoadingPage(string message)
    {
        InitializeComponent();
        MessageLabel.Text = message;
        CanBeDismissedByTappingOutsideOfPopup = false;
    }

    public void Dismiss()
    {
        Close();
    }
}
