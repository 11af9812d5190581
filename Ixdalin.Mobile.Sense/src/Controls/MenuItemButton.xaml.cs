/*
 * Wraps an inner Button element in a bindable menu item whose label, toggled look and tap command
 * are set through bindable properties. Each property's change callback pushes the new value onto
 * that inner Button: the text is copied, the toggle flag picks a visual state, and the command is
 * attached through a tap gesture recognizer. The command and its parameter share that one
 * recognizer, so either may be set first.
 */
using System.Windows.Input;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Utils;

namespace Ixdalin.Mobile.Sense.Controls;

public partial class MenuItemButton
{
    /// <summary>
    /// Names of the visual states picked by IsToggled; GoToState changes the look only if the inner
    /// Button defines states with these names.
    /// </summary>
    public const string StateOff = "ToggledOff";
    public const string StateOn = "ToggledOn";

    public static readonly BindableProperty CommandOnClickProperty =
        BindableProperty.Create(nameof(CommandOnClick), typeof(ICommand), typeof(MenuItemButton), null,
            BindingMode.OneWay, propertyChanged: CommandOnClickPropertyChanged);

    public static readonly BindableProperty CommandParameterProperty =
        BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(MenuItemButton), null,
            BindingMode.OneWay, propertyChanged: CommandParameterPropertyChanged);

    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(nameof(Text), typeof(string), typeof(MenuItemButton), "MenuItemButton",
            BindingMode.OneWay, propertyChanged: TextPropertyChanged);

    public static readonly BindableProperty IsToggledProperty = BindableProperty.Create(
        nameof(IsToggled), typeof(bool), typeof(MenuItemButton), null, BindingMode.OneWay,
        propertyChanged: IsToggledPropertyChanged);

    public MenuItemButton()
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

    private static void TextPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        if (bindableObject is MenuItemButton button)
        {
            button.Button.Text = (string)newValue;
        }
    }

    private static void IsToggledPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        if (bindableObject is MenuItemButton button)
        {
            var passIsEnabled = (bool)newValue;
            // True selects StateOn and false selects StateOff.
            VisualStateManager.GoToState(button.Button, passIsEnabled ? StateOn : StateOff);
        }
    }

    private static void CommandOnClickPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        if (bindableObject is MenuItemButton button)
        {
            // Clearing first leaves a single tap recognizer, so a new command replaces the old one
            // instead of both running on a tap. It also removes any other recognizer on the inner
            // Button.
            button.Button.GestureRecognizers.Clear();
            // Reading CommandParameter here picks up a parameter that was set before the command,
            // when no recognizer existed for its own callback to update.
            button.Button.GestureRecognizers.Add(new TapGestureRecognizer
                { Command = (ICommand)newValue, CommandParameter = button.CommandParameter });
        }
    }

    private static void CommandParameterPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        if (bindableObject is MenuItemButton button)
        {
            // With no tap recognizer yet, the new value is only stored on the property and is
            // applied later when CommandOnClick builds the recognizer.
            if (button.Button.GestureRecognizers.FirstOrDefault(x => x is TapGestureRecognizer) is TapGestureRecognizer
                recognizer)
            {
                recognizer.CommandParameter = newValue;
            }
        }
    }
}
