/*
 * Turns a tappable control's bindable properties into direct updates of its named child elements:
 * each property's change callback writes to TitleLabel, IconLabel, IconBackground or the control's
 * gesture recognizers. CommandTap and CommandParameter together build a single tap recognizer and
 * work in either order. If the parameter is set first, the stored value is copied into the new
 * recognizer; if it is set later, the existing recognizer is patched. IsSelected and
 * IsSelectedColor both recolour the icon background and title from the pair's current values.
 */
using System.Windows.Input;
using Microsoft.Maui.Controls.Shapes;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Utils;
using Shapes = Microsoft.Maui.Controls.Shapes;

namespace Ixdalin.Mobile.Sense.Controls;

public partial class VentilationProfileButton
{
    /// <summary>
    /// A null or non-string value returns early from the callback, so the label keeps its previous
    /// text.
    /// </summary>
    public static readonly BindableProperty TitleProperty =
        BindableProperty.Create(nameof(Title), typeof(string),
            typeof(VentilationProfileButton), null, BindingMode.TwoWay, null, TitlePropertyChanged);

    public static readonly BindableProperty IconProperty =
        BindableProperty.Create(nameof(Icon), typeof(string),
            typeof(VentilationProfileButton), null, BindingMode.TwoWay, null, IconPropertyChanged);

    /// <summary>
    /// Setting this to null leaves the existing recognizer in place, because the callback only acts
    /// on a non-null ICommand.
    /// </summary>
    public static readonly BindableProperty CommandTapProperty =
        BindableProperty.Create(nameof(CommandTap), typeof(ICommand),
            typeof(VentilationProfileButton), null, BindingMode.TwoWay, null, CommandTapPropertyChanged);

    /// <summary>
    /// The callback only patches an existing tap recognizer. A value set before CommandTap is held
    /// in the property and picked up when the recognizer is created.
    /// </summary>
    public static readonly BindableProperty CommandParameterProperty =
        BindableProperty.Create(nameof(CommandParameter), typeof(object),
            typeof(VentilationProfileButton), null, BindingMode.TwoWay, null, CommandParameterPropertyChanged);

    /// <summary>
    /// Callbacks fire only on an actual change, so assigning false to a fresh instance (the
    /// default) leaves the styling as InitializeComponent built it.
    /// </summary>
    public static readonly BindableProperty IsSelectedProperty =
        BindableProperty.Create(nameof(IsSelected), typeof(bool),
            typeof(VentilationProfileButton), false, BindingMode.TwoWay, null, IsSelectedPropertyChanged);

    public static readonly BindableProperty IsSelectedColorProperty =
        BindableProperty.Create(nameof(IsSelectedColor), typeof(Color),
            typeof(VentilationProfileButton), SenseColors.BlueForeground, BindingMode.TwoWay, null, IsSelectedColorPropertyChanged);

    public VentilationProfileButton()
    {
        // Must run before any callback can fire, since every callback dereferences the elements it
        // creates.
        InitializeComponent();
    }

    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public string Icon
    {
        get => (string)GetValue(IconProperty);
        set => SetValue(IconProperty, value);
    }

    public ICommand CommandTap
    {
        get => (ICommand)GetValue(CommandTapProperty);
        set => SetValue(CommandTapProperty, value);
    }

    public object CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }

    public bool IsSelected
    {
        get => (bool)GetValue(IsSelectedProperty);
        set => SetValue(IsSelectedProperty, value);
    }

    public Color IsSelectedColor
    {
        get => (Color)GetValue(IsSelectedColorProperty);
        set => SetValue(IsSelectedColorProperty, value);
    }

    private static void TitlePropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        if (bindableObject is not VentilationProfileButton ventilationProfileButton ||
            newValue is not string title)
            return;

        ventilationProfileButton.TitleLabel.Text = title;
    }

    private static void IconPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        if (bindableObject is not VentilationProfileButton ventilationProfileButton ||
            newValue is not string icon)
            return;

        ventilationProfileButton.IconLabel.Text = icon;
    }

    private static void CommandTapPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        if (bindableObject is not VentilationProfileButton ventilationProfileButton ||
            newValue is not ICommand icommand)
            return;

        // Clearing first keeps one tap recognizer per control across repeated command changes, but
        // it also removes any recognizer added by other code.
        ventilationProfileButton.GestureRecognizers.Clear();
        ventilationProfileButton.GestureRecognizers.Add(new TapGestureRecognizer
        {
            Command = icommand,
            CommandParameter = ventilationProfileButton.CommandParameter
        });
    }

    private static void CommandParameterPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        if (bindableObject is not VentilationProfileButton ventilationProfileButton)
            return;

        // Only the first TapGestureRecognizer is updated, matching the single one that
        // CommandTapPropertyChanged installs.
        if (ventilationProfileButton.GestureRecognizers.FirstOrDefault(x=>x is TapGestureRecognizer) is TapGestureRecognizer tapGestureRecognizer)
        {
            tapGestureRecognizer.CommandParameter = newValue;
        }
    }

    private static void IsSelectedPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        if (bindableObject is not VentilationProfileButton ventilationProfileButton ||
            newValue is not bool isSelected)
            return;

        var isSelectedColor = ventilationProfileButton.IsSelectedColor;
        // Example: with the default BlueForeground, selecting gives a blue icon background, blue
        // SemiBold title text. Deselecting sets both back to LightGreyBackground with the Regular
        // font.
        ventilationProfileButton.IconBackground.BackgroundColor = isSelected ? isSelectedColor : SenseColors.LightGreyBackground;
        ventilationProfileButton.TitleLabel.TextColor = isSelected ? isSelectedColor : SenseColors.LightGreyBackground;
        ventilationProfileButton.TitleLabel.FontFamily = isSelected ? Fonts.SemiBold : Fonts.Regular;
    }

    private static void IsSelectedColorPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        if (bindableObject is not VentilationProfileButton ventilationProfileButton ||
            newValue is not Color isSelectedColor)
            return;

        // Reads the current selection so a colour change while unselected keeps the grey look. The
        // font family is left to IsSelectedPropertyChanged.
        bool isSelected = ventilationProfileButton.IsSelected;
        ventilationProfileButton.IconBackground.BackgroundColor = isSelected ? isSelectedColor : SenseColors.LightGreyBackground;
        ventilationProfileButton.TitleLabel.TextColor = isSelected ? isSelectedColor : SenseColors.LightGreyBackground;
    }
}
