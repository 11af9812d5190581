/*
 * Holds the bindable state of a horizontal slider row: range and step, an optional achievable
 * maximum, texts and icons at both ends, a balloon, labels and dot positions along the track, and
 * its look. Every property notifies through SetProperty. The cell holds no logic apart from
 * ShowTitle, derived from Title. The value-changed and maximum-exceeded commands are only stored
 * here; the cell runs neither of them.
 */
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Microsoft.Maui.Graphics;
using System.Windows.Input;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sense.Models.CellModels;

/// <summary>
/// A value picked on a horizontal slider between a minimum and a maximum in steps; the
/// command gets each new value.
/// </summary>
public class HorizontalSliderCell : BaseCell
{
    /// <summary>
    /// Nullable, so the slider can show no value yet.
    /// </summary>
    private int? _value;
    public int? Value { get => _value; set => SetProperty(ref _value, value); }

    private int _minValue;
    public int MinValue { get => _minValue; set => SetProperty(ref _minValue, value); }

    private int _maxValue;
    public int MaxValue { get => _maxValue; set => SetProperty(ref _maxValue, value); }

    /// <summary>
    /// Null when no achievable maximum is set; the cell itself never compares Value against it.
    /// </summary>
    private int? _maxAchievableValue;
    public int? MaxAchievableValue { get => _maxAchievableValue; set => SetProperty(ref _maxAchievableValue, value); }

    private ICommand _commandMaxAchievableValueExceeded;
    public ICommand CommandMaxAchievableValueExceeded { get => _commandMaxAchievableValueExceeded; set => SetProperty(ref _commandMaxAchievableValueExceeded, value); }

    private int _step;
    /// <summary>
    /// The increment between picked values, an int like the bounds.
    /// </summary>
    public int Step { get => _step; set => SetProperty(ref _step, value); }

    private string _title;
    public string Title
    {
        get => _title;
        set
        {
            // ShowTitle has no field of its own, so it is raised whenever Title really changes.
            if (SetProperty(ref _title, value))
            {
                RaisePropertyChanged(nameof(ShowTitle));
            }
        }
    }

    private string _leftIconSource;
    public string LeftIconSource { get => _leftIconSource; set => SetProperty(ref _leftIconSource, value); }

    private string _leftText;
    public string LeftText { get => _leftText; set => SetProperty(ref _leftText, value); }

    private string _rightText;
    public string RightText { get => _rightText; set => SetProperty(ref _rightText, value); }

    private string _rightIconSource;
    public string RightIconSource { get => _rightIconSource; set => SetProperty(ref _rightIconSource, value); }

    private string _rightTextMinimum;
    public string RightTextMinimum { get => _rightTextMinimum; set => SetProperty(ref _rightTextMinimum, value); }

    private bool _showBalloon;
    public bool ShowBalloon { get => _showBalloon; set => SetProperty(ref _showBalloon, value); }

    /// <summary>
    /// The text for the balloon; ShowBalloon separately decides whether it is visible.
    /// </summary>
    private string _balloonText;
    public string BalloonText { get => _balloonText; set => SetProperty(ref _balloonText, value); }

    private ICommand _commandValueChanged;
    public ICommand CommandValueChanged { get => _commandValueChanged; set => SetProperty(ref _commandValueChanged, value); }

    private bool _isMoving;
    public bool IsMoving { get => _isMoving; set => SetProperty(ref _isMoving, value); }

    /// <summary>
    /// Text per value, kept apart from BottomLabels, which pair a position with its text.
    /// </summary>
    private List<string> _valuesLabels;
    public List<string> ValuesLabels { get => _valuesLabels; set => SetProperty(ref _valuesLabels, value); }

    private List<int> _dotsPositions;
    public List<int> DotsPositions { get => _dotsPositions; set => SetProperty(ref _dotsPositions, value); }

    private List<(int, string)> _bottomLabels;
    /// <summary>
    /// Each entry pairs an int position with the label text for it.
    /// </summary>
    public List<(int, string)> BottomLabels { get => _bottomLabels; set => SetProperty(ref _bottomLabels, value); }

    private bool _showStepsAsValue;
    public bool ShowStepsAsValue { get => _showStepsAsValue; set => SetProperty(ref _showStepsAsValue, value); }

    private bool _showSeparator;
    public bool ShowSeparator { get => _showSeparator; set => SetProperty(ref _showSeparator, value); }

    // Usable until a view model turns it off (as while a flow rate is being tried out).
    private bool _isEnabled = true;
    /// <summary>
    /// Unlike the other flags, which start false, this one starts true.
    /// </summary>
    public bool IsEnabled { get => _isEnabled; set => SetProperty(ref _isEnabled, value); }

    private bool _isSelected;
    public bool IsSelected { get => _isSelected; set => SetProperty(ref _isSelected, value); }

    private Color _backgroundColor;
    public Color BackgroundColor { get => _backgroundColor; set => SetProperty(ref _backgroundColor, value); }

    private double _heightRequest;
    public double HeightRequest { get => _heightRequest; set => SetProperty(ref _heightRequest, value); }

    /// <summary>
    /// Any non-empty title counts, including whitespace only.
    /// </summary>
    public bool ShowTitle => !string.IsNullOrEmpty(Title);
}
