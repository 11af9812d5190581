/*
 * Setup page that runs the floating dots animation only while it is shown, and one second after
 * appearing scrolls its content to the view model's selected step.
 */
using System;
using Microsoft.Maui.Controls.Xaml;
using Ixdalin.Mobile.Sense.Controls;

namespace Ixdalin.Mobile.Sense.UI.Setup;


[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class LinkToHomeWiFiReconfigureStepsExplanationPage : SetupBasePage
{
    public LinkToHomeWiFiReconfigureStepsExplanationPage()
    {
        InitializeComponent();
    }

    protected override void OnAppearing()
    {
        FloatingDotsView.StartDotsAnimation();

        base.OnAppearing();

        DelayedScroll();
    }

    protected override void OnDisappearing()
    {
        FloatingDotsView.StopDotsAnimation();

        base.OnDisappearing();
    }

    private async void DelayedScroll() {
        await System.Threading.Tasks.Task.Delay(1000);

        // Left within that second, the page has no binding context any more (Prism clears it).
        if (BindingContext is not LinkToHomeWiFiReconfigureStepsExplanationViewModel context) {
            return;
        }

        // The step is read here, before the scroll is queued onto the main thread.
        var step = context.SelectedStep;
        if (context.StepsIndexes != null) {
            MainThread.BeginInvokeOnMainThread(() => {
                try {
                    // SelectedStep is counted from one, so step 3 reads StepsIndexes[2]; a step
                    // out of range or a failed scroll ends quietly in the catch.
                    Content.ScrollTo(context.StepsIndexes[step- 1], -1, ScrollToPosition.Start, true);
                }
                catch {
                    // Nothing to do
                }
            });
        }
    }
}
