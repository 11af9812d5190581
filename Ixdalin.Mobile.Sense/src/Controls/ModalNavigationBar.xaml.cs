/*
 * A reusable header bar for modal pages, made up of a title label, a close button and an optional
 * right-hand button. Each setting is a bindable property whose change callback copies the new
 * value onto the matching child element, which the XAML part of the class names. Callbacks run
 * only when a value actually changes, so the defaults declared here are not pushed onto the
 * children by this code. Commands are attached as single-tap gesture recognizers rather than
 * through a button command property.
 */
using System.Windows.Input;
using Ixdalin.Mobile.Sense.Constants;

namespace Ixdalin.Mobile.Sense.Controls;

public partial class ModalNavigationBar : ContentView
{
    /// <summary>
    /// Setting Title to null leaves the label's previous text in place, because the callback acts
    /// only on a string value.
    /// </summary>
    public static readonly BindableProperty TitleProperty = BindableProperty.Create(
        nameof(Title),
        typeof(string),
        typeof(ModalNavigationBar),
        string.Empty,
        BindingMode.TwoWay,
        propertyChanged: TitlePropertyChanged);

    public static readonly BindableProperty TitleColorProperty = BindableProperty.Create(
        nameof(TitleColor),
        typeof(Color),
        typeof(ModalNavigationBar),
        SenseColors.TextDarkGrey,
        BindingMode.TwoWay,
        propertyChanged: TitleColorPropertyChanged);

    /// <summary>
    /// The default icon is a single character string, shown as the close button's text and coloured
    /// by IconColor.
    /// </summary>
    public static readonly BindableProperty CloseButtonIconProperty = BindableProperty.Create(
        nameof(CloseButtonIcon),
        typeof(string),
        typeof(ModalNavigationBar),
        "\uE933",
        BindingMode.TwoWay,
        propertyChanged: CloseButtonIconPropertyChanged);

    public static readonly BindableProperty IconColorProperty = BindableProperty.Create(
        nameof(IconColor),
        typeof(Color),
        typeof(ModalNavigationBar),
        SenseColors.TextDarkGrey,
        BindingMode.TwoWay,
        propertyChanged: IconColorPropertyChanged);

    /// <summary>
    /// Has no default command, so a tap on the close button does nothing until a command is bound.
    /// Binding null later leaves any earlier recognizer and its command in place.
    /// </summary>
    public static readonly BindableProperty CommandCloseProperty = BindableProperty.Create(
        nameof(CommandClose),
        typeof(ICommand),
        typeof(ModalNavigationBar),
        default,
        BindingMode.TwoWay,
        propertyChanged: CommandClosePropertyChanged);

    /// <summary>
    /// Defaults to visible. Setting it to false hides the button without detaching its command.
    /// </summary>
    public static readonly BindableProperty HasCloseButtonProperty = BindableProperty.Create(
        nameof(HasCloseButton),
        typeof(bool),
        typeof(ModalNavigationBar),
        true,
        BindingMode.TwoWay,
        propertyChanged: HasCloseButtonPropertyChanged);

    public static readonly BindableProperty RightButtonTitleProperty = BindableProperty.Create(
        nameof(RightButtonTitle),
        typeof(string),
        typeof(ModalNavigationBar),
        string.Empty,
        BindingMode.TwoWay,
        propertyChanged: RightButtonTitlePropertyChanged);

    public static readonly BindableProperty CommandRightButtonProperty = BindableProperty.Create(
        nameof(CommandRightButton),
        typeof(ICommand),
        typeof(ModalNavigationBar),
        default,
        BindingMode.TwoWay,
        propertyChanged: CommandRightButtonPropertyChanged);

    /// <summary>
    /// Defaults to false, but that default is never passed to the callback. Until the value is set
    /// to true, the right button's visibility depends only on the markup.
    /// </summary>
    public static readonly BindableProperty HasRightButtonProperty = BindableProperty.Create(
        nameof(HasRightButton),
        typeof(bool),
        typeof(ModalNavigationBar),
        false,
        BindingMode.TwoWay,
        propertyChanged: HasRightButtonPropertyChanged);

    public ModalNavigationBar()
    {
        // Must run first, because it creates TitleLabel, CloseButton and RightButton. Every change
        // callback below dereferences these elements.
        this.InitializeComponent();
    }

    public string Title
    {
        get => (string)this.GetValue(TitleProperty);
        set => this.SetValue(TitleProperty, value);
    }

    public Color TitleColor
    {
        get => (Color)this.GetValue(TitleColorProperty);
        set => this.SetValue(TitleColorProperty, value);
    }

    public string CloseButtonIcon
    {
        get => (string)this.GetValue(CloseButtonIconProperty);
        set => this.SetValue(CloseButtonIconProperty, value);
    }

    public Color IconColor
    {
        get => (Color)this.GetValue(IconColorProperty);
        set => this.SetValue(IconColorProperty, value);
    }

    public ICommand CommandClose
    {
        get => (ICommand)this.GetValue(CommandCloseProperty);
        set => this.SetValue(CommandCloseProperty, value);
    }

    public bool HasCloseButton
    {
        get => (bool)this.GetValue(HasCloseButtonProperty);
        set => this.SetValue(HasCloseButtonProperty, value);
    }

    public string RightButtonTitle
    {
        get => (string)this.GetValue(RightButtonTitleProperty);
        set => this.SetValue(RightButtonTitleProperty, value);
    }

    public ICommand CommandRightButton
    {
        get => (ICommand)this.GetValue(CommandRightButtonProperty);
        set => this.SetValue(CommandRightButtonProperty, value);
    }

    public bool HasRightButton
    {
        get => (bool)this.GetValue(HasRightButtonProperty);
        set => this.SetValue(HasRightButtonProperty, value);
    }

    private static void TitlePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // The pattern match filters out nulls and values of other types, so only a real string
        // updates the label.
        if (bindable is ModalNavigationBar bar && newValue is string text)
        {
            bar.TitleLabel.Text = text;
        }
    }

    private static void TitleColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is ModalNavigationBar bar && newValue is Color color)
        {
            bar.TitleLabel.TextColor = color;
        }
    }

    private static void CloseButtonIconPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is ModalNavigationBar bar && newValue is string text)
        {
            bar.CloseButton.Text = text;
        }
    }

    private static void IconColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // One colour drives both buttons. For example, setting IconColor to red recolours the
        // close icon and the right button text together.
        if (bindable is ModalNavigationBar bar && newValue is Color color)
        {
            bar.CloseButton.TextColor = color;
            bar.RightButton.TextColor = color;
        }
    }

    private static void CommandClosePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is ModalNavigationBar bar && newValue is ICommand command)
        {
            // Clearing before adding keeps exactly one recognizer from this code on the button.
            // Without it, rebinding the command twice would leave two recognizers, and a single
            // tap would run both commands.
            bar.CloseButton.GestureRecognizers.Clear();
            // NumberOfTapsRequired set to 1 makes the command fire on a single tap instead of
            // waiting for a double tap.
            bar.CloseButton.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = command,
                NumberOfTapsRequired = 1,
            });
        }
    }

    private static void HasCloseButtonPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is ModalNavigationBar bar && newValue is bool value)
        {
            // Visibility follows the bound bool directly, and a non-bool value is ignored by the
            // type check.
            bar.CloseButton.IsVisible = value;
        }
    }

    private static void RightButtonTitlePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is ModalNavigationBar bar && newValue is string text)
        {
            // An empty string, the default, makes no callback call, so the button's starting text
            // is not set by this code.
            bar.RightButton.Text = text;
        }
    }

    private static void CommandRightButtonPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is ModalNavigationBar bar && newValue is ICommand command)
        {
            // This follows the same clear-then-add rule as the close button, so each new command
            // replaces the old one instead of being added alongside it.
            bar.RightButton.GestureRecognizers.Clear();
            bar.RightButton.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = command,
                NumberOfTapsRequired = 1,
            });
        }
    }

    private static void HasRightButtonPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is ModalNavigationBar bar && newValue is bool value)
        {
            // Hiding the button leaves its title, colour and command untouched, so they return as
            // they were when it is shown again.
            bar.RightButton.IsVisible = value;
        }
    }
}
