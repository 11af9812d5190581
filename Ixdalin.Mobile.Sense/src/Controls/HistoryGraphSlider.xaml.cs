/*
 * Draws a horizontal timeline with SkiaSharp and lets the user drag a round pin along it to pick
 * one of the bound EntriesDateTimes, which is then written back to the two-way CurrentTime.
 * Canvas_PaintSurface places each entry at its list index times an even spacing. It marks whole
 * hours with dots and midnights with short vertical lines, draws a label at the right edge, and
 * draws the pin at the selected entry. The paint pass stores the entry positions in
 * _dateTimesPoints and the spacing in _entriesXSpacing. TouchEffect_TouchAction converts touches
 * to canvas pixels, and UpdateValue reads those stored values, so selection by touch only works
 * after at least one paint with entries.
 */
using System.Collections.Generic;
using System.Linq;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sense.Effects;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Helpers;
using Ixdalin.Mobile.Sense.Logic.Managers;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using Prism.Ioc;

namespace Ixdalin.Mobile.Sense.Controls;

public partial class HistoryGraphSlider : ContentView
{
    #region Properties

    private readonly II18nManager _i18NManager;
    private readonly IUnitsManager _unitsManager;
    private readonly string _timeFormat;

    /// <summary>
    /// Sizes are in view units and are multiplied by _scale when drawing. WeekGraphHoursStep 6
    /// leaves dots at hours 6, 12 and 18 in the week graph.
    /// </summary>
    private const string DayOfWeekFormat   = "ddd";
    private const int    WeekGraphHoursStep = 6;
    private const int    SliderTextFontSize = 12;
    private const int    TimeFontSize       = 14;
    private const float  DotRadius          = 1.5f;
    private const int    SliderRadius       = 16;
    private const int    MidnightLineWidth  = 2;
    private const int    MidnightLineHeight = 10;
    private const int    DotsRightMargin    = 58;
    private const int    TimeMargin         = 8;

    private SKPaint  _timePaint;
    private SKPaint  _sliderPaint;
    private SKPaint  _sliderTextPaint;
    private SKPaint  _dotPaint;
    private SKPaint  _midnightLinePaint;
    private SKColor  _whiteColor          = SKColors.White;
    private SKColor  _dotsColor           = Constants.SenseColors.TextLightGrey.ToSKColor();
    private SKColor  _timeColor           = Constants.SenseColors.TextLightGrey.ToSKColor();
    private SKColor  _sliderColor         = Constants.SenseColors.TextDarkGrey.ToSKColor();
    /// <summary>
    /// Canvas pixels per view unit, for example 1080 px over a 360-unit-wide view gives 3.
    /// </summary>
    private float    _scale;
    private float    _entriesXSpacing;
    private float    _endXPosition;
    /// <summary>
    /// -1 means no finger is tracked. Only the touch that pressed last moves the slider.
    /// </summary>
    private long     _touchId             = -1;
    /// <summary>
    /// Rebuilt on each paint with one point per entry, including entries that are not on the hour,
    /// so that UpdateValue can hit-test every entry.
    /// </summary>
    private List<SKPoint> _dateTimesPoints;
    public  string   _txt24H;
    public  string   _txt7D;
    public  string   _txtNow;
    /// <summary>
    /// Latest and previous touch positions, in canvas pixels.
    /// </summary>
    private SKPoint  _previousPoint;
    private SKPoint  _point;
    /// <summary>
    /// Reset to identity on press, grown during drags, and passed to SetMatrix at the end of each
    /// paint after all drawing.
    /// </summary>
    private SKMatrix _matrix;
    private SKCanvas _canvas;
    /// <summary>
    /// Starts at 0x0, so the first paint always runs the size branch and creates the paints.
    /// </summary>
    private SKImageInfo _imageInfo;

    #endregion

    #region Bindable properties

    /// <summary>
    /// Positions come from list order, not from the time values. A value that appears twice is
    /// placed at its first index, because every lookup uses IndexOf.
    /// </summary>
    public List<DateTime> EntriesDateTimes
    {
        get { return (List<DateTime>)GetValue(EntriesDateTimesProperty); }
        set { SetValue(EntriesDateTimesProperty, value); }
    }

    /// <summary>
    /// Expected to be one of EntriesDateTimes. If it is not, IndexOf returns -1, the pin is clamped
    /// to the left edge and the time text is shown.
    /// </summary>
    public DateTime CurrentTime
    {
        get { return (DateTime)GetValue(CurrentTimeProperty); }
        set { SetValue(CurrentTimeProperty, value); }
    }

    /// <summary>
    /// True shows a dot at every whole hour and the 24h label; false thins the dots to every sixth
    /// hour, uses the 7D label and shows a day-of-week abbreviation in the pin.
    /// </summary>
    public bool IsDayGraph
    {
        get { return (bool)GetValue(IsDayGraphProperty); }
        set { SetValue(IsDayGraphProperty, value); }
    }

    public static readonly BindableProperty EntriesDateTimesProperty = BindableProperty.Create(nameof(EntriesDateTimes), typeof(List<DateTime>), typeof(HistoryGraphSlider), null, BindingMode.OneWay, null, EntriesDateTimesPropertyChanged);
    public static readonly BindableProperty CurrentTimeProperty      = BindableProperty.Create(nameof(CurrentTime), typeof(DateTime), typeof(HistoryGraphSlider), null, BindingMode.TwoWay, null, CurrentTimePropertyChanged);
    public static readonly BindableProperty IsDayGraphProperty       = BindableProperty.Create(nameof(IsDayGraph), typeof(bool), typeof(HistoryGraphSlider), true, BindingMode.OneWay, null, IsDayGraphPropertyChanged);

    #endregion

    /// <summary>
    /// Resolves the managers from the Prism container, so the container must already be set up when
    /// the control is created. Labels and the time format are read once here and are not refreshed
    /// later.
    /// </summary>
    public HistoryGraphSlider()
    {
        InitializeComponent();
        _i18NManager  = ContainerLocator.Container.Resolve<II18nManager>();
        _unitsManager = ContainerLocator.Container.Resolve<IUnitsManager>();
        _timeFormat = _unitsManager.GetUnitPreferences().Clock.GetDeviceDateTimeFormat();

        _txt24H  = _i18NManager.Translate("chart_24h");
        _txt7D   = _i18NManager.Translate("history_graph_slider_7D");
        _txtNow  = _i18NManager.Translate("history_graph_slider_Now");
    }

    #region Binded properties methods

    /// <summary>
    /// Each of the three change handlers only requests a repaint, and all layout is recomputed in
    /// Canvas_PaintSurface.
    /// </summary>
    private static void EntriesDateTimesPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        if (bindableObject is HistoryGraphSlider view)
        {
            view.Canvas.InvalidateSurface();
        }
    }

    private static void CurrentTimePropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        if (bindableObject is HistoryGraphSlider view)
        {
            view.Canvas.InvalidateSurface();
        }
    }

    private static void IsDayGraphPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        if (bindableObject is HistoryGraphSlider view)
        {
            view.Canvas.InvalidateSurface();
        }
    }
    #endregion

    #region Private helpers

    private void Canvas_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
    {
        if (EntriesDateTimes == null)
        {
            return;
        }

        // Paints and scale are rebuilt only when the pixel size changes, because text sizes and
        // stroke widths depend on _scale.
        if (e.Info.Width != _imageInfo.Width
         || e.Info.Height != _imageInfo.Height)
        {
            _imageInfo = e.Info;
            _scale = (float)(Canvas.CanvasSize.Width / Width);
            SetupPaints();
        }

        _canvas = e.Surface.Canvas;
        _canvas.Clear(_whiteColor);

        if (!EntriesDateTimes.IsNullOrEmpty())
        {
            // Reserves DotsRightMargin for the right label. For example, width 1080 and scale 3
            // give an end of 906, and 24 entries give a spacing of 37.75. Entry i sits at i*37.75,
            // so the last one is at 868.25.
            _endXPosition            = _imageInfo.Width - DotsRightMargin * _scale;
            _entriesXSpacing         = _endXPosition / EntriesDateTimes.Count;
            var yForDots             = _imageInfo.Height / 2;
            // Selecting the last entry counts as "now" and switches both the right label and the
            // pin text.
            var isLastEntryIsCurrent = EntriesDateTimes.IndexOf(CurrentTime) == EntriesDateTimes.Count - 1;

            _dateTimesPoints = new List<SKPoint>();
            foreach (var entry in EntriesDateTimes)
            {
                // Only entries with minute 0 get a marker. Midnight gets a line even in the week
                // graph, where other hours need to be multiples of six.
                if (entry.Minute == 0)
                {
                    var currentX = _entriesXSpacing * EntriesDateTimes.IndexOf(entry);

                    if (entry.Hour == 0)
                    {
                        _canvas.DrawLine(currentX, yForDots - (MidnightLineHeight * _scale / 2), currentX, yForDots + (MidnightLineHeight * _scale / 2), _midnightLinePaint);
                    }
                    else if ((IsDayGraph || entry.Hour % WeekGraphHoursStep == 0))
                    {
                        _canvas.DrawCircle(currentX, yForDots, DotRadius * _scale, _dotPaint);
                    }
                }

                _dateTimesPoints.Add(new SKPoint(_entriesXSpacing * EntriesDateTimes.IndexOf(entry), yForDots));
            }

            // Drawn right-aligned, so the x value is the label's right edge. Adding half the text
            // height lowers the baseline so the text sits roughly centred on the dot row.
            string timeText = isLastEntryIsCurrent ? (IsDayGraph ? _txt24H : _txt7D) : CurrentTime.ToString(_timeFormat);
            SKRect timeTextBounds = GetTextBounds(timeText, _timePaint);
            _canvas.DrawText(timeText, _imageInfo.Width - TimeMargin * _scale, yForDots + timeTextBounds.Height / 2, _timePaint);

            var pinX = _entriesXSpacing * EntriesDateTimes.IndexOf(CurrentTime);

            // do not allow slider to go out of screen bounds
            if (pinX - SliderRadius * _scale < 0)
            {
                pinX = SliderRadius * _scale;
            }

            // Keeps one pin radius of space between the pin and the label. With width 1080, label
            // width 150 and radius 48, the limit is 882, so any pin whose right edge passes 882 is
            // set to 834.
            if (pinX + SliderRadius * _scale > _imageInfo.Width - timeTextBounds.Width - SliderRadius * _scale)
            {
                pinX = _imageInfo.Width - timeTextBounds.Width - SliderRadius * _scale - SliderRadius * _scale;
            }

            _canvas.DrawCircle(pinX, yForDots, SliderRadius * _scale, _sliderPaint);

            // The "now" text or the day abbreviation is centred on the pin, and a factor of 3/7 of
            // the measured height sets the baseline. Bounds are measured with _timePaint while the
            // text is drawn with _sliderTextPaint. In the day graph, a past entry gets no pin
            // text.
            if (isLastEntryIsCurrent)
            {
                var nowTextBounds = GetTextBounds(_txtNow, _timePaint);
                _canvas.DrawText(_txtNow, pinX, yForDots + nowTextBounds.Height * 3 / 7, _sliderTextPaint);
            }
            else if (!IsDayGraph)
            {
                var dateText = CurrentTime.ToString(DayOfWeekFormat);
                var dateTextBounds = GetTextBounds(dateText, _timePaint);
                _canvas.DrawText(dateText, pinX, yForDots + dateTextBounds.Height * 3 / 7, _sliderTextPaint);
            }
        }

        _canvas.SetMatrix(_matrix);
    }

    private void TouchEffect_TouchAction(object sender, TouchActionEventArgs args)
    {
        // Scales the touch location from view units to canvas pixels, so it matches
        // _dateTimesPoints.
        var currentTouchPoint = new SKPoint((float)(Canvas.CanvasSize.Width * (args.Location.X / Canvas.Width)), (float)(Canvas.CanvasSize.Height * (args.Location.Y / Canvas.Height)));
        switch (args.Type)
        {
            case TouchActionType.Pressed:
                // Pressing only records the point. The entry under it is chosen on release, or as
                // soon as the finger moves.
                _matrix = SKMatrix.CreateIdentity();
                _touchId = args.Id;
                _previousPoint = currentTouchPoint;
                _point = currentTouchPoint;
                break;

            case TouchActionType.Moved:
                if (_touchId == args.Id)
                {
                    // Adds the movement of the previous step before _point is replaced by the new
                    // location.
                    _matrix.TransX += _point.X - _previousPoint.X;
                    _matrix.TransY += _point.Y - _previousPoint.Y;
                    _previousPoint = _point;
                    _point = currentTouchPoint;
                    UpdateValue();
                    Canvas.InvalidateSurface();
                }
                break;

            case TouchActionType.Released:
            case TouchActionType.Cancelled:
                if (_touchId == args.Id)
                {
                    // The last recorded _point is used, so a tap without a move selects the entry
                    // at the press location.
                    _touchId = -1;
                    UpdateValue();
                }
                break;
        }
    }

    /// <summary>
    /// Picks the entry whose slot holds the touch x and writes it to the two-way CurrentTime, which
    /// redraws the control. Needs _dateTimesPoints from a previous paint with entries; nothing is
    /// written if it is null or empty.
    /// </summary>
    private void UpdateValue()
    {
        if (_dateTimesPoints == null || _dateTimesPoints.Count == 0)
        {
            return;
        }

        int closestXCoordinateIndex;
        // Touches left of the first entry pick the first entry, and touches at or beyond the last
        // entry pick the last. In between, each entry owns a slot half a spacing wide on each
        // side. With spacing 37.75, x 50 falls in 18.875 to 56.625 and picks entry 1.
        if (_point.X < _dateTimesPoints.First().X)
        {
            closestXCoordinateIndex = 0;
        }
        else if (_point.X >= _dateTimesPoints.Last().X)
        {
            closestXCoordinateIndex = _dateTimesPoints.Count - 1;
        }
        else
        {
            closestXCoordinateIndex = _dateTimesPoints.FindIndex(p => p.X - _entriesXSpacing / 2 <= _point.X && _point.X < p.X + _entriesXSpacing / 2);
        }

        // The index is checked against the current list because _dateTimesPoints may come from a
        // paint of an earlier, longer list.
        if (closestXCoordinateIndex >= 0 && EntriesDateTimes != null && closestXCoordinateIndex < EntriesDateTimes.Count)
        {
            CurrentTime = EntriesDateTimes[closestXCoordinateIndex];
        }
    }

    /// <summary>
    /// Creates new paint objects on every size change, scaling font sizes and the midnight stroke
    /// width by _scale. Both text paints load the SemiBold font again each time.
    /// </summary>
    private void SetupPaints()
    {
        _sliderTextPaint = new SKPaint
        {
            Color       = _whiteColor,
            Style       = SKPaintStyle.Fill,
            IsAntialias = true,
            TextAlign   = SKTextAlign.Center,
            TextSize    = SliderTextFontSize * _scale,
            Typeface    = SkiaSharpHelper.LoadTtfFont(Utils.Fonts.EmbeddedResource.SemiBold),
        };

        _timePaint = new SKPaint
        {
            Color       = _timeColor,
            Style       = SKPaintStyle.Fill,
            IsAntialias = true,
            TextAlign   = SKTextAlign.Right,
            TextSize    = TimeFontSize * _scale,
            Typeface    = SkiaSharpHelper.LoadTtfFont(Utils.Fonts.EmbeddedResource.SemiBold),
        };

        _dotPaint = new SKPaint
        {
            Color       = _dotsColor,
            IsAntialias = true,
        };

        _midnightLinePaint = new SKPaint
        {
            Color       = _dotsColor,
            Style       = SKPaintStyle.Stroke,
            IsAntialias = true,
            StrokeWidth = MidnightLineWidth * _scale,
            StrokeCap   = SKStrokeCap.Round,
        };

        _sliderPaint = new SKPaint
        {
            Color       = _sliderColor,
            Style       = SKPaintStyle.Fill,
            IsAntialias = true,
        };
    }

    /// <summary>
    /// Returns an empty rectangle for empty text or a missing paint, so callers position text with
    /// zero width and height. Otherwise MeasureText fills the glyph box relative to the baseline.
    /// </summary>
    private SKRect GetTextBounds(string text, SKPaint paint)
    {
        if (string.IsNullOrEmpty(text) || paint == null)
        {
            return new SKRect();
        }

        var bounds = new SKRect();
        paint.MeasureText(text, ref bounds);

        return bounds;
    }

    #endregion
}
