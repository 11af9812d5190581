/*
 * Builds and holds a two-thumb range slider row for either CO2 limits or a period of the day. Both
 * factories go through Create, which fills in the values, three segment colours, both thumbs and
 * the released command, and subscribes the caller to the cell's PropertyChanged. Each factory then
 * sets its own extras: unit and maximum with clamped thumbs for CO2, title and full-day thumbs for
 * time.
 */
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Controls;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System;

namespace Ixdalin.Mobile.Sense.Models.CellModels;

/// <summary>
/// A range picked with the two thumbs of a range slider in a grouped list; when a thumb is let
/// go the released action gets the range.
/// </summary>
public class GroupedListRangeSliderCell : BaseCell
{
    private string _title;
    public string Title
    {
        get => _title;
        set
        {
            // ShowTitle is derived, so it is raised here; the CO2 cell never sets a title, so its
            // ShowTitle stays false.
            if (SetProperty(ref _title, value))
            {
                RaisePropertyChanged(nameof(ShowTitle));
            }
        }
    }

    private bool _isEnabled;
    public bool IsEnabled { get => _isEnabled; set => SetProperty(ref _isEnabled, value); }

    private bool _showSeparator;
    public bool ShowSeparator { get => _showSeparator; set => SetProperty(ref _showSeparator, value); }

    private string _leftIconSource;
    public string LeftIconSource { get => _leftIconSource; set => SetProperty(ref _leftIconSource, value); }

    private string _rightText;
    public string RightText { get => _rightText; set => SetProperty(ref _rightText, value); }

    private RangeSliderSegments _segments;
    public RangeSliderSegments Segments { get => _segments; set => SetProperty(ref _segments, value); }

    private RangeSliderThumbs _thumbs;
    public RangeSliderThumbs Thumbs { get => _thumbs; set => SetProperty(ref _thumbs, value); }

    /// <summary>
    /// Boxed as object so one cell type can hold the int stops of the CO2 slider or the DateTime
    /// stops of the time slider; ValueType says which.
    /// </summary>
    private List<object> _values;
    public List<object> Values { get => _values; set => SetProperty(ref _values, value); }

    /// <summary>
    /// Create always sets this to 1.
    /// </summary>
    private int _valuesMinimalSpacing;
    public int ValuesMinimalSpacing { get => _valuesMinimalSpacing; set => SetProperty(ref _valuesMinimalSpacing, value); }

    private Type _valueType;
    public Type ValueType { get => _valueType; set => SetProperty(ref _valueType, value); }

    /// <summary>
    /// "{0}" for the CO2 slider, the caller's hour format for the time slider.
    /// </summary>
    private string _format;
    public string Format { get => _format; set => SetProperty(ref _format, value); }

    /// <summary>
    /// Only the CO2 factory sets this, to 2000; the time cell leaves it null.
    /// </summary>
    private object _actualMaxValue;
    public object ActualMaxValue { get => _actualMaxValue; set => SetProperty(ref _actualMaxValue, value); }

    private bool _isMoving;
    public bool IsMoving { get => _isMoving; set => SetProperty(ref _isMoving, value); }

    private ICommand _releasedCommand;
    public ICommand ReleasedCommand { get => _releasedCommand; set => SetProperty(ref _releasedCommand, value); }

    public bool ShowTitle => !string.IsNullOrEmpty(Title);

    private const int Co2Minimum = 400;
    private const int Co2Maximum = 2000;
    private const int Co2Step = 50;
    private const int TimeStepInMinutes = 30;

    /// <summary>
    /// The CO2 range, in ppm from 400 to 2000 in steps of 50, starting at the device's low and
    /// high limits.
    /// </summary>
    public static GroupedListRangeSliderCell CreateDefaultCo2RangeSliderCell(string unit, int low, int high, bool showSeparator,
        PropertyChangedEventHandler onPropertyChanged, Action<RangeSliderValue> onReleased)
    {
        // (2000 - 400) / 50 + 1 = 33 stops: 400, 450, ..., the last at i = 32 being 400 + 32 * 50
        // = 2000.
        var values = Enumerable.Range(0, (Co2Maximum - Co2Minimum) / Co2Step + 1).Select(i => (object)(Co2Minimum + i * Co2Step)).ToList();
        // Left, middle and right segments are blue, orange and red.
        var cell = Create(values, typeof(int), "{0}", showSeparator, onPropertyChanged, onReleased,
            SenseColors.BlueForeground.ToArgbHex(), SenseColors.Orange.ToArgbHex(), SenseColors.ErrorTextRed.ToArgbHex());
        cell.RightText = unit;
        cell.ActualMaxValue = Co2Maximum;
        // Clamp keeps the device limits in range: a low of 300 starts at 400, a high of 2500 at
        // 2000.
        cell.Thumbs.Left.Value = Math.Clamp(low, Co2Minimum, Co2Maximum);
        cell.Thumbs.Right.Value = Math.Clamp(high, Co2Minimum, Co2Maximum);
        return cell;
    }

    /// <summary>
    /// A period of the day, in steps of half an hour, shown in the given hour format; the thumbs
    /// start at the beginning and the end of the day.
    /// </summary>
    public static GroupedListRangeSliderCell CreateDefaultTimeRangeSliderCell(string title, bool showSeparator, string hourFormat,
        PropertyChangedEventHandler onPropertyChanged, Action<RangeSliderValue> onReleased)
    {
        // 24 * 60 / 30 = 48 stops from 00:00 to 23:30 (i = 47 gives 1410 minutes), all on the date
        // of the day the cell is built.
        var values = Enumerable.Range(0, 24 * 60 / TimeStepInMinutes).Select(i => (object)DateTime.Today.AddMinutes(i * TimeStepInMinutes)).ToList();
        var cell = Create(values, typeof(DateTime), hourFormat, showSeparator, onPropertyChanged, onReleased,
            SenseColors.HorizontalSliderLightGrey.ToArgbHex(), SenseColors.BlueForeground.ToArgbHex(), SenseColors.HorizontalSliderLightGrey.ToArgbHex());
        cell.Title = title;
        // The thumbs span the whole list, 00:00 to 23:30.
        cell.Thumbs.Left.Value = values.First();
        cell.Thumbs.Right.Value = values.Last();
        return cell;
    }

    private static GroupedListRangeSliderCell Create(List<object> values, Type valueType, string format, bool showSeparator,
        PropertyChangedEventHandler onPropertyChanged, Action<RangeSliderValue> onReleased,
        string leftColor, string middleColor, string rightColor)
    {
        // Every cell starts enabled, with new thumb and segment objects of its own and onReleased
        // wrapped in a LockedCommand.
        var cell = new GroupedListRangeSliderCell
        {
            Values = values,
            ValueType = valueType,
            Format = format,
            ShowSeparator = showSeparator,
            IsEnabled = true,
            ValuesMinimalSpacing = 1,
            Thumbs = new RangeSliderThumbs { Left = new RangeSliderThumbOptions(), Right = new RangeSliderThumbOptions() },
            Segments = new RangeSliderSegments
            {
                LeftValueSegmentOptions = new RangeSliderSegmentOptions { BackgroundColor = leftColor },
                MiddleValueSegmentOptions = new RangeSliderSegmentOptions { BackgroundColor = middleColor },
                RightValueSegmentOptions = new RangeSliderSegmentOptions { BackgroundColor = rightColor },
            },
            ReleasedCommand = new LockedCommand<RangeSliderValue>(onReleased),
        };
        // Subscribed after the initializer, so the values set above raise nothing to the caller;
        // the properties the factories set later, such as RightText, ActualMaxValue or Title,
        // reach it when they change.
        cell.PropertyChanged += onPropertyChanged;
        return cell;
    }
}
