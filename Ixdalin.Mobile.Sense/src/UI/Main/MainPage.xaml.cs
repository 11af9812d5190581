/*
 * Opens or closes this flyout page's menu when a DisplayMenuEvent arrives, listening only between
 * OnAppearing and OnDisappearing; it also closes the menu on back press and disables swipe
 * gestures on iOS.
 */
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;
using Prism.Events;
using Ixdalin.Mobile.Sense.Events;
using Ixdalin.Mobile.Sense.Controls;
using Ixdalin.Mobile.Sense.Utils;

namespace Ixdalin.Mobile.Sense.UI.Main;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MainPage : FlyoutPage
{
    private readonly IEventAggregator _eventAggregator;
    private SubscriptionToken _onDisplayMenuSubscriptionToken;

    public MainPage(IEventAggregator eventAggregator)
    {
        InitializeComponent();

        _eventAggregator = eventAggregator;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // The token is kept so OnDisappearing removes this exact subscription.
        _onDisplayMenuSubscriptionToken = _eventAggregator.GetEvent<DisplayMenuEvent>().Subscribe(OnDisplayMenu);

        // gestures are not allowed to be used in popups on iOS
        if (DeviceInfo.Platform == DevicePlatform.iOS)
        {
            IsGestureEnabled = false;
        }
    }
    
    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        // Paired with the subscribe in OnAppearing, so each appearance holds one subscription.
        _eventAggregator.GetEvent<DisplayMenuEvent>().Unsubscribe(_onDisplayMenuSubscriptionToken);
    }

    private void OnDisplayMenu(bool display)
    {
        IsPresented = display;
    }

    protected override bool OnBackButtonPressed()
    {
        // The menu closes first; the base call's result still decides whether the press is
        // handled.
        IsPresented = false;

        return base.OnBackButtonPressed();
    }
}
