/*
 * Shows a popup whose subtitle follows the progress of an LED feedback animation. The constructor
 * binds the view model, copies its three translated titles and shows the colour LED title first.
 * It then registers a progress callback on the animation control. Each progress report is mapped
 * by fixed thresholds to one of three segments, stored as the current segment, and the matching
 * title is written to the subtitle.
 */
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Controls.LottieAnimation;
using Ixdalin.Mobile.Sense.Utils;

using Ixdalin.Mobile.Core.Ui.UI;

namespace Ixdalin.Mobile.Sense.UI.Settings.VisualisationSetup;

public partial class SenseLedFeedbackPopupPage : BaseContentPage
{
    private enum LedFeedbackAnimationEnum
    {
        ColorLed,
        ManualInteraction,
        SensorLed
    }

    /// <summary>
    /// Segment start points on the animation progress scale: GetSegmentForProgress treats each one
    /// as the inclusive lower bound of its segment and the next one as the exclusive upper bound.
    /// </summary>
    private const float ColorLedProgressStart = 0f;
    private const float ManualInteractionProgressStart = .33f;
    private const float SensorLedProgressStart = .67f;

    private readonly string _txtColorLedTitle;
    private readonly string _txtSensorLedTitle;
    private readonly string _txtManualInteractionTitle;
    
    private LedFeedbackAnimationEnum _currentLedFeedbackAnimation = LedFeedbackAnimationEnum.ColorLed;

    public SenseLedFeedbackPopupPage(SenseLedFeedbackPopupViewModel senseLedFeedbackPopupViewModel)
    {
        InitializeComponent();
        BindingContext = senseLedFeedbackPopupViewModel;

        // The titles are read from the view model only once, here, so the subtitle keeps the
        // translations that were current when the page was built.
        _txtColorLedTitle = senseLedFeedbackPopupViewModel.TxtColorLedTitle;
        _txtSensorLedTitle = senseLedFeedbackPopupViewModel.TxtSensorLedTitle;
        _txtManualInteractionTitle = senseLedFeedbackPopupViewModel.TxtManualInteractionTitle;

        Subtitle.Text = _txtColorLedTitle;
        LedFeedbackAnimation.OnProgressChanged = LedFeedbackAnimation_OnAnimationUpdate;
    }

    /// <summary>
    /// Runs on each progress value, for example 0.5 falls in [.33, .67), which selects
    /// ManualInteraction and shows its title; until the first report the subtitle keeps the colour
    /// LED title.
    /// </summary>
    private void LedFeedbackAnimation_OnAnimationUpdate(double value)
    {
        _currentLedFeedbackAnimation = GetSegmentForProgress(value);
        switch (_currentLedFeedbackAnimation)
        {
            case LedFeedbackAnimationEnum.ColorLed:
                Subtitle.Text = _txtColorLedTitle;
                break;
            case LedFeedbackAnimationEnum.ManualInteraction:
                Subtitle.Text = _txtManualInteractionTitle;
                break;
            case LedFeedbackAnimationEnum.SensorLed:
                Subtitle.Text = _txtSensorLedTitle;
                break;
        }
    }

    /// <summary>
    /// Steps ColorLed to ManualInteraction to SensorLed and back to ColorLed, starting from the
    /// segment the progress callback last stored.
    /// </summary>
    private LedFeedbackAnimationEnum GetNextAnimation()
    {
        switch (_currentLedFeedbackAnimation)
        {
            case LedFeedbackAnimationEnum.ColorLed:
                return LedFeedbackAnimationEnum.ManualInteraction;
            case LedFeedbackAnimationEnum.ManualInteraction:
                return LedFeedbackAnimationEnum.SensorLed;
            case LedFeedbackAnimationEnum.SensorLed:
                return LedFeedbackAnimationEnum.ColorLed;
        }
        return LedFeedbackAnimationEnum.ColorLed;
    }

    private LedFeedbackAnimationEnum GetSegmentForProgress(double value)
    {
        // Any value that neither range catches maps to SensorLed, which includes values at or
        // above .67 and also any value below zero.
        if (value >= ColorLedProgressStart && value < ManualInteractionProgressStart)
        {
            // between the animation segment of the ColorLed and the ManualInteraction
            return LedFeedbackAnimationEnum.ColorLed;
        }
        else if (value >= ManualInteractionProgressStart && value < SensorLedProgressStart)
        {
            // between the animation segment of the ManualInteraction and the SensorLed
            return LedFeedbackAnimationEnum.ManualInteraction;
        }
        // between the animation segment of the SensorLed and the end of animation
        return LedFeedbackAnimationEnum.SensorLed;
    }
}
