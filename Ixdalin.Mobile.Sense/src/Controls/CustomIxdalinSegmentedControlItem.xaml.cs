/*
 * Implements one Grid-based segment of a segmented control, with the title shown in both an
 * enabled and a disabled layer. Setting IsActive shows or hides the enabled background and sizes
 * its margin from Index and IsLast. Setting CommandOnClick attaches a tap handler that passes
 * Index to the command. Both read Index (and IsActive reads IsLast) when set, so assign those
 * first.
 */
using System.Windows.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Ixdalin.Mobile.Sense.Constants;
using Color = Microsoft.Maui.Graphics.Color;

namespace Ixdalin.Mobile.Sense.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CustomIxdalinSegmentedControlItem : Grid
{
    private const int MarginSize = 2;
    private TapGestureRecognizer? _tapGestureRecognizer;
    private int _index;
    private string? _title;
    private ICommand? _commandOnClick;
    private bool _isActive;
    private bool _isLast;
    private bool _showSeparator;

    public CustomIxdalinSegmentedControlItem()
    {
        InitializeComponent();
        // A new item starts inactive, with only the disabled background showing.
        EnabledBackground.IsVisible = false;
        DisabledBackground.IsVisible = true;
    }

    public int Index
    {
        get => _index;
        set => _index = value;
    }

    public string Title
    {
        get => _title;
        set
        {
            _title = value;
            EnabledLabel.Text = value;
            DisabledLabel.Text = value;
        }
    }

    public ICommand? CommandOnClick
    {
        get => _commandOnClick;
        set
        {
            _commandOnClick = value;
            // The recognizer captures Index now; a later Index change is not seen until the
            // command is set again.
            SetTapGestureRecognizer(this);
        }
    }

    public bool IsActive
    {
        get => _isActive;
        set
        {
            _isActive = value;
            EnabledBackground.IsVisible = value;
            SetEnabledBackgroundMargin();
        }
    }

    public bool IsLast
    {
        get => _isLast;
        set => _isLast = value;
    }

    public bool ShowSeparator
    {
        get => _showSeparator;
        set
        {
            _showSeparator = value;
            Separator.IsVisible = value;
        }
    }

    /// <summary>
    /// Index 0 gets margins on left, top and bottom, (2,2,0,2); the last item mirrors this on the
    /// right; middle items get only top and bottom margins.
    /// </summary>
    private void SetEnabledBackgroundMargin()
    {
        if (Index == 0)
        {
            EnabledBackground.Margin = new Thickness(MarginSize, MarginSize, 0, MarginSize);
            return;
        }

        EnabledBackground.Margin = IsLast
            ? new Thickness(0, MarginSize, MarginSize, MarginSize)
            : new Thickness(0, MarginSize);
    }

    private void SetTapGestureRecognizer(CustomIxdalinSegmentedControlItem view)
    {
        // Clearing first keeps repeated command assignments from stacking recognizers.
        DisabledBackground.GestureRecognizers.Clear();
        _tapGestureRecognizer = new TapGestureRecognizer
        {
            Command = view.CommandOnClick,
            CommandParameter = view.Index
        };

        DisabledBackground.GestureRecognizers.Add(_tapGestureRecognizer);
    }
}
