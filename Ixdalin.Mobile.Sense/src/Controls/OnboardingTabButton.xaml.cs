/*
 * An onboarding tab button that forwards its bindable text, toggle flag and command onto an inner
 * Button element. Toggling switches the Button between two visual states and shows the Line
 * element only while toggled. The command is attached as the Button's only tap gesture recognizer,
 * with no command parameter.
 */
using System.Windows.Input;
using Ixdalin.Mobile.Sense.Constants;

namespace Ixdalin.Mobile.Sense.Controls;

public partial class OnboardingTabButton
{
    public const string STATE_OFF = "ToggledOff";
    public const string STATE_ON = "ToggledOn";

    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(OnboardingTabButton), null,
            BindingMode.OneWay, propertyChanged: CommandPropertyChanged);

    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(nameof(Text), typeof(string), typeof(OnboardingTabButton), "OnboardingTabButton",
            BindingMode.OneWay, propertyChanged: TextPropertyChanged);

    /// <summary>
    /// Defaults to true, and change callbacks run only when a different value is set. If this
    /// property is never set, the inner Button's state and the Line's visibility stay as the XAML
    /// defines them.
    /// </summary>
    public static readonly BindableProperty IsToggledProperty = BindableProperty.Create(
        nameof(IsToggled), typeof(bool), typeof(OnboardingTabButton), true, BindingMode.OneWay,
        propertyChanged: IsToggledPropertyChanged);

    public OnboardingTabButton()
    {
        InitializeComponent();
    }

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public bool IsToggled
    {
        get => (bool)GetValue(IsToggledProperty);
        set => SetValue(IsToggledProperty, value);
    }

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    private static void TextPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        if (bindableObject is OnboardingTabButton button)
        {
            button.Button.Text = (string)newValue;
        }
    }

    private static void IsToggledPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        // The type pattern skips the update when the new value is not a bool.
        if (bindableObject is OnboardingTabButton button && newValue is bool isToggled)
        {
            VisualStateManager.GoToState(button.Button, isToggled ? STATE_ON : STATE_OFF);
            // The Line is visible exactly while toggled; for example, false hides it and selects
            // STATE_OFF.
            button.Line.IsVisible = isToggled;
        }
    }

    private static void CommandPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        if (bindableObject is OnboardingTabButton button)
        {
            // Clearing first keeps a single tap recognizer, so setting a new command replaces the
            // old one instead of both running on a tap.
            button.Button.GestureRecognizers.Clear();
            button.Button.GestureRecognizers.Add(new TapGestureRecognizer { Command = (ICommand)newValue });
        }
    }
}
