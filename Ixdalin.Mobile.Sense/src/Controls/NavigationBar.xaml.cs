using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using Microsoft.Maui.Controls.Xaml;

namespace Ixdalin.Mobile.Sense.Controls;

/// <summary>
///     Control which displays the title section of a NavigationBarView. This title can also include an icon and
///     drop-down triangle.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class NavigationBar
{
    // The bar only shows the values the dashboard sets, so they bind one way: a two-way binding wrote a
    // value back into the view model while it was changing them off the UI thread (a device switch could
    // leave the dropdown off).
    public static readonly BindableProperty TitleProperty = BindableProperty.Create(
        nameof(Title),
        typeof(string),
        typeof(NavigationBar),
        null,
        BindingMode.OneWay,
        null,
        TitlePropertyChanged
    );

    public static readonly BindableProperty IconProperty = BindableProperty.Create(
        nameof(Icon),
        typeof(string),
        typeof(NavigationBar),
        null,
        BindingMode.OneWay,
        null,
        IconPropertyChanged
    );

    /// <summary>
    /// Defaults to false, which matches the triangle's IsVisible="False" in XAML, so no callback is
    /// needed for the initial state.
    /// </summary>
    public static readonly BindableProperty IsDropDownVisibleProperty = BindableProperty.Create(
        nameof(IsDropDownVisible),
        typeof(bool),
        typeof(NavigationBar),
        false,
        BindingMode.OneWay,
        null,
        IsDropDownVisiblePropertyChanged
    );

    /// <summary>
    /// The tap recognizer is attached to the whole title grid, so a tap on the icon, the title text
    /// or the triangle runs this command.
    /// </summary>
    public static readonly BindableProperty CommandDropDownTapProperty = BindableProperty.Create(
        nameof(CommandDropDownTap),
        typeof(ICommand),
        typeof(NavigationBar),
        null,
        BindingMode.TwoWay,
        null,
        CommandDropDownTapPropertyChanged
    );

    public static readonly BindableProperty RightIconProperty = BindableProperty.Create(
        nameof(RightIcon),
        typeof(string),
        typeof(NavigationBar),
        null,
        BindingMode.OneWay,
        null,
        RightIconPropertyChanged
    );

    /// <summary>
    /// Defaults to false, matching RightIconLabel's IsVisible="False" in XAML.
    /// </summary>
    public static readonly BindableProperty IsRightIconVisibleProperty = BindableProperty.Create(
        nameof(IsRightIconVisible),
        typeof(bool),
        typeof(NavigationBar),
        false,
        BindingMode.OneWay,
        null,
        IsRightIconVisiblePropertyChanged
    );

    /// <summary>
    /// Defaults to true so the right icon starts at full opacity. The changed callback runs only
    /// when the value changes, so the label's own opacity applies until then.
    /// </summary>
    public static readonly BindableProperty IsRightIconEnabledProperty = BindableProperty.Create(
        nameof(IsRightIconEnabled),
        typeof(bool),
        typeof(NavigationBar),
        true,
        BindingMode.OneWay,
        null,
        IsRightIconEnabledPropertyChanged
    );

    public static readonly BindableProperty CommandRightIconTapProperty = BindableProperty.Create(
        nameof(CommandRightIconTap),
        typeof(ICommand),
        typeof(NavigationBar),
        null,
        BindingMode.TwoWay,
        null,
        CommandRightIconTapPropertyChanged
    );

    /// <summary>
    /// Opacity values for the right icon label, from fully opaque to half transparent.
    /// </summary>
    private const float EnabledOpacity = 1;
    private const float DisabledOpacity = 0.5f;

    public NavigationBar()
    {
        InitializeComponent();
    }

    // The displayed title in the view.
    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    // The displayed icon in the view.
    public string Icon
    {
        get => (string)GetValue(IconProperty);
        set => SetValue(IconProperty, value);
    }

    // Determines if the drop down is visible in the view.
    public bool IsDropDownVisible
    {
        get => (bool)GetValue(IsDropDownVisibleProperty);
        set => SetValue(IsDropDownVisibleProperty, value);
    }

    // Command which gets called when the user clicks the title section of the view.
    public ICommand CommandDropDownTap
    {
        get => (ICommand)GetValue(CommandDropDownTapProperty);
        set => SetValue(CommandDropDownTapProperty, value);
    }

    // The icon icon for the navigation bar.
    public string RightIcon
    {
        get => (string)GetValue(RightIconProperty);
        set => SetValue(RightIconProperty, value);
    }

    // Determines if the right icon is visible in the view.
    public string IsRightIconVisible
    {
        get => GetValue(IsRightIconVisibleProperty)?.ToString();
        // Any string other than a case-insensitive "true" (including null or "yes") stores false.
        // The getter returns the stored bool as "True" or "False".
        set => SetValue(IsRightIconVisibleProperty, bool.TryParse(value, out var isVisible) && isVisible);
    }

    // Determines if the right icon label opacity. This does not disable clicking.
    public bool IsRightIconEnabled
    {
        get => (bool)GetValue(IsRightIconEnabledProperty);
        set => SetValue(IsRightIconEnabledProperty, value);
    }

    // Command that gets called when the user clicks the right icon.
    public ICommand CommandRightIconTap
    {
        get => (ICommand)GetValue(CommandRightIconTapProperty);
        set => SetValue(CommandRightIconTapProperty, value);
    }

    private static void TitlePropertyChanged(
        BindableObject bindableObject,
        object oldValue,
        object newValue)
    {
        // A null title fails the pattern match, so setting Title to null keeps the previous text
        // on the label.
        if (bindableObject is NavigationBar view && newValue is string title)
        {
            view.TitleLabel.Text = title;
        }
    }

    private static void IconPropertyChanged(
        BindableObject bindableObject,
        object oldValue,
        object newValue)
    {
        if (bindableObject is NavigationBar view && newValue is string icon)
        {
            // The "is string" guard above means a null icon never reaches here, so this is always
            // true; clearing Icon to null leaves the old icon and visibility in place.
            view.IconLabel.IsVisible = icon != null;
            view.IconLabel.Text = icon;
        }
    }

    private static void IsDropDownVisiblePropertyChanged(
        BindableObject bindableObject,
        object oldValue,
        object newValue)
    {
        if (bindableObject is NavigationBar view && newValue is bool isVisible)
        {
            view.DropDownTriangle.IsVisible = isVisible;
        }
    }

    private static void CommandDropDownTapPropertyChanged(
        BindableObject bindableObject,
        object oldValue,
        object newValue)
    {
        if (bindableObject is NavigationBar view && newValue is ICommand command)
        {
            // Clearing first keeps a single recognizer, so replacing the command does not make one
            // tap run both the old and the new command. A null command fails the match and leaves
            // the previous recognizer active.
            view.TitleContainer.GestureRecognizers.Clear();
            view.TitleContainer.GestureRecognizers.Add(new TapGestureRecognizer
                { Command = command });
        }
    }
    
    private static void RightIconPropertyChanged(
        BindableObject bindableObject,
        object oldValue,
        object newValue)
    {
        if (bindableObject is NavigationBar view && newValue is string icon)
        {
            view.RightIconLabel.Text = icon;
        }
    }

    private static void IsRightIconVisiblePropertyChanged(
        BindableObject bindableObject,
        object oldValue,
        object newValue)
    {
        if (bindableObject is NavigationBar view && newValue is bool isVisible)
        {
            view.RightIconLabel.IsVisible = isVisible;
        }
    }

    private static void IsRightIconEnabledPropertyChanged(
        BindableObject bindableObject,
        object oldValue,
        object newValue)
    {
        if (bindableObject is NavigationBar view && newValue is bool isEnabled)
        {
            // Only opacity changes; taps still run CommandRightIconTap while dimmed, so the
            // command's CanExecute is what blocks the action.
            view.RightIconLabel.Opacity = isEnabled ? EnabledOpacity : DisabledOpacity;
        }
    }

    private static void CommandRightIconTapPropertyChanged(
        BindableObject bindableObject,
        object oldValue,
        object newValue)
    {
        if (bindableObject is NavigationBar view && newValue is ICommand command)
        {
            // Clearing first keeps a single recognizer on the right icon. A null command is
            // ignored, so the last non-null command stays wired to taps.
            view.RightIconLabel.GestureRecognizers.Clear();
            view.RightIconLabel.GestureRecognizers.Add(new TapGestureRecognizer
                { Command = command });
        }
    }
}
