namespace Ixdalin.Mobile.Sense.UI.Setup;

/// <summary>
/// Code behind SetupCantFindYourDevicePage.xaml fragment.
/// </summary>
public partial class SetupCantFindYourDevicePage : SetupBasePage
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SetupCantFindYourDevicePage"/> class.
    /// </summary>
    public SetupCantFindYourDevicePage()
    {
        this.InitializeComponent();
    }

    /// <summary>
    /// Base <see cref="OnAppearing"/> event implementation.
    /// </summary>
    protected override void OnAppearing()
    {
        this.FloatingDotsView.StartDotsAnimation();

        base.OnAppearing();

        this.DelayedScroll();
    }

    /// <summary>
    /// Base <see cref="OnDisappearing"/> event implementation.
    /// </summary>
    protected override void OnDisappearing()
    {
        this.FloatingDotsView.StopDotsAnimation();

        base.OnDisappearing();
    }

    /// <summary>
    /// OnAppearing returns without waiting for the delay or the scroll.
    /// </summary>
    private async void DelayedScroll()
    {
        await Task.Delay(1000);

        // Left within that second, the page has no binding context any more (Prism clears it).
        if (this.BindingContext is not SetupCantFindYourDeviceViewModel context)
        {
            return;
        }

        int step = context.SelectedStep;

        if (context.StepsIndexes != null)
        {
            // ScrollTo touches the CollectionView, so it runs on the main thread.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // SelectedStep is 1-based: step 1 maps to StepsIndexes[0]. Failures, such as
                    // an out-of-range step, are swallowed and leave the list unscrolled.
                    this.Content.ScrollTo(context.StepsIndexes[step - 1], -1, ScrollToPosition.Start, true);
                }
                catch
                {
                }
            });
        }
    }
}
