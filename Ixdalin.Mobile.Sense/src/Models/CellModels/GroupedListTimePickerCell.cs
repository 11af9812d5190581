using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Microsoft.Maui.Graphics;
using Microsoft.Maui;
using System;

namespace Ixdalin.Mobile.Sense.Models.CellModels;

/// <summary>
/// A time picked in a grouped list; a time equal to the disallowed time is moved by the
/// disallowed time increment, and the action gets each new time.
/// </summary>
public class GroupedListTimePickerCell : BaseCell
{
    private string _title;
    public string Title { get => _title; set => SetProperty(ref _title, value); }

    private TimeSpan _time;
    public TimeSpan Time
    {
        get => _time;
        set
        {
            // The other picker's time may not be picked as well; it is moved on by the increment.
            if (value == DisallowedTime)
            {
                value = value.Add(DisallowedTimeIncrement);
                // A day wraps around, so moving 00:00 back gives 23:59.
                value = TimeSpan.FromMinutes(((value.TotalMinutes % 1440) + 1440) % 1440);
            }

            if (SetProperty(ref _time, value))
            {
                RaisePropertyChanged(nameof(TimeLabel));
                OnTimeChanged?.Invoke(value);
            }
        }
    }

    private TimeSpan? _disallowedTime;
    public TimeSpan? DisallowedTime { get => _disallowedTime; set => SetProperty(ref _disallowedTime, value); }

    private TimeSpan _disallowedTimeIncrement;
    public TimeSpan DisallowedTimeIncrement { get => _disallowedTimeIncrement; set => SetProperty(ref _disallowedTimeIncrement, value); }

    private string _hourFormat;
    public string HourFormat
    {
        get => _hourFormat;
        set
        {
            if (SetProperty(ref _hourFormat, value))
            {
                RaisePropertyChanged(nameof(TimeLabel));
            }
        }
    }

    private Action<TimeSpan> _onTimeChanged;
    public Action<TimeSpan> OnTimeChanged { get => _onTimeChanged; set => SetProperty(ref _onTimeChanged, value); }

    private bool _showSeparator;
    public bool ShowSeparator { get => _showSeparator; set => SetProperty(ref _showSeparator, value); }

    private bool _isEnabled;
    public bool IsEnabled { get => _isEnabled; set => SetProperty(ref _isEnabled, value); }

    private Color _titleColor;
    public Color TitleColor { get => _titleColor; set => SetProperty(ref _titleColor, value); }

    private Color _timeTextColor;
    public Color TimeTextColor { get => _timeTextColor; set => SetProperty(ref _timeTextColor, value); }

    private LineBreakMode _lineBreakMode;
    public LineBreakMode LineBreakMode { get => _lineBreakMode; set => SetProperty(ref _lineBreakMode, value); }

    public string TimeLabel => DateTime.Today.Add(Time).ToString(string.IsNullOrEmpty(HourFormat) ? "t" : HourFormat);
}
