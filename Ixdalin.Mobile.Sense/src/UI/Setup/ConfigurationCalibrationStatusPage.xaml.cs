/*
 * Sizes the pressure and flowrate controls from the page width, hides the status image when it is
 * too short, and starts animations: the dots on every appearance, the two control loops only on
 * the first.
 */
using System;
using Ixdalin.Mobile.Sense.Controls;

namespace Ixdalin.Mobile.Sense.UI.Setup;

public partial class ConfigurationCalibrationStatusPage
{
    private const int StatusImageDesiredHeight = 75;
    private bool _animationsFinished;

    public ConfigurationCalibrationStatusPage()
    {
        InitializeComponent();

        StatusImage.SizeChanged += StatusImage_SizeChanged;
    }

    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);
        // A page 400 wide gives each control 0.4 × 400 − 16 = 144.
        PressureControl.HeightRequest = width * 0.4 - 16;
        FlowrateControl.HeightRequest = width * 0.4 - 16;
    }

    private void StatusImage_SizeChanged(object sender, EventArgs e)
    {
        // Rounding up keeps a height of 74.2 visible, because it counts as 75.
        StatusImage.IsVisible = Math.Ceiling(StatusImage.Height) >= StatusImageDesiredHeight;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        FloatingDotsView.StartDotsAnimation();

        if (_animationsFinished) return;
        FlowrateControl.RunAnimationLoop(50);
        PressureControl.RunAnimationLoop(50);
        _animationsFinished = true;
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        FloatingDotsView.StopDotsAnimation();
        // The handler is attached only in the constructor, so after the first disappearance the
        // image's visibility no longer follows its size.
        StatusImage.SizeChanged -= StatusImage_SizeChanged;
    }
}
