/*
 * Drives a tappable control that blinks a "searching" label while identification is active.
 * Setting IsIdentifyActive to true starts a repeating timer animation whose finished callback
 * fades LabelSenseSearching in and out in turn; setting it to false aborts that animation and
 * hides the label. The bound command and parameter are handed to a single TapGestureRecognizer,
 * rebuilt whenever the command changes. A parameter set before the command is copied into the new
 * recognizer, and one set afterwards updates the existing recognizer.
 */
using System.Windows.Input;
using Ixdalin.Mobile.Sense.Constants;

namespace Ixdalin.Mobile.Sense.Controls;

public partial class IdentifyButton
{
    public static readonly BindableProperty IsIdentifyActiveProperty =
        BindableProperty.Create(
            nameof(IsIdentifyActive),
            typeof(bool),
            typeof(IdentifyButton),
            propertyChanged: IsIdentifyActivePropertyChanged
        );

    public static readonly BindableProperty CommandOnClickProperty =
        BindableProperty.Create(
            nameof(CommandOnClick),
            typeof(ICommand),
            typeof(MenuItemButton),
            propertyChanged: CommandOnClickPropertyChanged
        );

    public static readonly BindableProperty CommandParameterProperty =
        BindableProperty.Create(
            nameof(CommandParameter),
            typeof(object),
            typeof(MenuItemButton),
            propertyChanged: CommandParameterPropertyChanged
        );

    /// <summary>
    /// Start and Stop must use this same handle name, because the abort finds the running animation
    /// by it.
    /// </summary>
    private const string IdentifyAnimation = "identify_animation";

    /// <summary>
    /// Serves as both the frame rate and the cycle length in Commit, so the finished callback runs
    /// about once a second.
    /// </summary>
    private const uint AnimationLengthInMs = 1000;
    private const uint FadingAnimationLengthInMs = 100;

    /// <summary>
    /// Has no child animations or step callback of its own; it only acts as a repeating timer for
    /// the fades.
    /// </summary>
    private readonly Animation _animation = new();

    /// <summary>
    /// Sets the target of the next fade: true fades to opacity 1, false fades to 0.
    /// </summary>
    private bool _isFirstStepVisible = true;

    /// <summary>
    /// Set before aborting so that a finished callback that still runs during stopping starts no
    /// new fade.
    /// </summary>
    private bool _animationStopped;

    public IdentifyButton()
    {
        InitializeComponent();
    }

    public bool IsIdentifyActive
    {
        get => (bool)GetValue(IsIdentifyActiveProperty);
        set => SetValue(IsIdentifyActiveProperty, value);
    }

    public ICommand CommandOnClick
    {
        get => (ICommand)GetValue(CommandOnClickProperty);
        set => SetValue(CommandOnClickProperty, value);
    }

    public object CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }


    private static void IsIdentifyActivePropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        // Values that are not bool, such as null, are ignored and leave the animation as it is.
        if (bindableObject is IdentifyButton identifyButton && newValue is bool isActive)
        {
            if (isActive)
            {
                identifyButton.StartIdentifyAnimation();
            }
            else
            {
                identifyButton.StopIdentifyAnimation();
            }
        }
    }

    private static void CommandOnClickPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        // A null command is ignored, so the previous recognizer stays attached.
        if (bindableObject is IdentifyButton identifyButton && newValue is ICommand commandOnClick)
        {
            // Clearing first keeps exactly one tap recognizer, which is the one
            // CommandParameterPropertyChanged looks up.
            identifyButton.GestureRecognizers.Clear();
            identifyButton.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = commandOnClick,
                CommandParameter = identifyButton.CommandParameter
            });
        }
    }

    /// <summary>
    /// Only reaches an existing tap recognizer; a parameter set before the command is picked up
    /// when the command creates its recognizer.
    /// </summary>
    private static void CommandParameterPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        if (bindableObject is IdentifyButton identifyButton &&
            identifyButton.GestureRecognizers.FirstOrDefault(x => x is TapGestureRecognizer) is
                TapGestureRecognizer tapGestureRecognizer)
        {
            tapGestureRecognizer.CommandParameter = newValue;
        }
    }

    public void StartIdentifyAnimation()
    {
        // Resetting both flags makes every restart begin with a fade-in, even after a stop in
        // mid-cycle.
        _animationStopped = false;
        _isFirstStepVisible = true;

        LabelSenseActive.TextColor = SenseColors.BlueForeground;
        // The label is made visible while still transparent, so it only appears through the first
        // fade.
        LabelSenseSearching.Opacity = 0;
        LabelSenseSearching.IsVisible = true;

        // The repeat callback always returns true, so cycles continue until AbortAnimation; trace:
        // after 1000 ms fade to 1 over 100 ms, after 2000 ms fade to 0, and so on.
        _animation.Commit(
            this,
            IdentifyAnimation,
            AnimationLengthInMs,
            AnimationLengthInMs,
            Easing.Linear,
            (_, _) =>
            {
                if (!_animationStopped)
                {
                    LabelSenseSearching.FadeTo(
                        _isFirstStepVisible ? 1 : 0,
                        FadingAnimationLengthInMs,
                        Easing.CubicInOut
                    );
                    _isFirstStepVisible = !_isFirstStepVisible;
                }
            },
            () => true
        );
    }

    public void StopIdentifyAnimation()
    {
        _animationStopped = true;

        // The label is reset after the abort, so a fade already in progress is overridden by the
        // fixed opacity of 0.
        this.AbortAnimation(IdentifyAnimation);
        LabelSenseSearching.Opacity = 0;
        LabelSenseSearching.IsVisible = false;
        LabelSenseActive.TextColor = SenseColors.LightGreyBackground;
    }
}
