/*
 * Renders a sensor chart with SkiaSharp in one of two layouts chosen by GraphType. The dashboard
 * layout has filled curve runs, hour marks, event icons and a current-value marker; the history
 * layout has a stroked line, coloured range bands, a header and a value balloon for the selected
 * entry. Each bindable property change invalidates the canvas, and Canvas_PaintSurface does all
 * the work. It rebuilds paints on a size change, measures texts, sets the value ceiling and
 * derives spacings and points into shared fields before calling the draw methods that read them,
 * so within a paint the calculation steps must come before the drawing. On the dashboard, event
 * placement can enlarge the ceiling and rerun those calculations, while on the history layout
 * dragging selects an entry and writes its time to CurrentTime.
 */
using System.Globalization;
using Microsoft.Maui.Controls.Xaml;
using Prism.Ioc;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Enums;
using Ixdalin.Mobile.Sdk.IotData.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Effects;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Helpers;
using Ixdalin.Mobile.Sense.Logic.Extensions;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Models.Units;
using Ixdalin.Mobile.Sense.UI.Dashboard;
using static Ixdalin.Mobile.Sense.Utils.Fonts;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using SkiaSharp.Views.Maui.Controls;

namespace Ixdalin.Mobile.Sense.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class GraphView : ContentView
{
    /// <summary>
    /// Assigning new data only schedules a repaint; every coordinate, spacing and placed event is
    /// rebuilt from it inside Canvas_PaintSurface, so nothing derived from the previous data
    /// survives into the next frame.
    /// </summary>
    public static readonly BindableProperty GraphDataProperty = BindableProperty.Create(nameof(GraphData), typeof(GraphDataModel), typeof(GraphView), null, BindingMode.OneWay, propertyChanged: GraphDataPropertyChanged);
    /// <summary>
    /// Two-way so that a drag on the history layout, which sets this property in UpdateValue,
    /// reaches the bound source. The history layout selects the entry whose DateTime equals this
    /// value exactly; with no exact match no entry is selected.
    /// </summary>
    public static readonly BindableProperty CurrentTimeProperty = BindableProperty.Create(nameof(CurrentTime), typeof(DateTime), typeof(GraphView), null, BindingMode.TwoWay, propertyChanged: CurrentTimePropertyChanged);
    /// <summary>
    /// Colour of the dashboard current-value ring, of the highlighted event label, and of the
    /// ceiling text when the ceiling exceeds 100.
    /// </summary>
    public static readonly BindableProperty CurrentValueColorProperty = BindableProperty.Create(nameof(CurrentValueColor), typeof(Color), typeof(GraphView), SenseColors.BlueForeground, BindingMode.OneWay, propertyChanged: CurrentValueColorPropertyChanged);
    /// <summary>
    /// Selects the layout; the changed handler also switches HeightRequest between the two fixed
    /// heights below.
    /// </summary>
    public static readonly BindableProperty GraphTypeProperty = BindableProperty.Create(nameof(GraphType), typeof(GraphViewTypeEnum), typeof(GraphView), GraphViewTypeEnum.Dashboard, BindingMode.OneWay, propertyChanged: GraphTypePropertyChanged);

    private readonly II18nManager _i18NManager;
    private readonly IUnitsManager _unitsManager;
    /// <summary>
    /// Format for the time printed under a highlighted event, read once from the clock preference
    /// when the view is built.
    /// </summary>
    private readonly string _timeFormat;

    /// <summary>
    /// Top colour of the dashboard fill gradient, half-transparent white fading to
    /// _dashboardEntriesGradientBottomColor, which the history gradient also uses as its end
    /// colour.
    /// </summary>
    private readonly SKColor _dashboardEntriesGradientTopColor = SKColors.White.WithAlpha(128);
    private readonly SKColor _historyEntriesGradientTopColor = SenseColors.LightGreyBackground.ToSKColor();
    private readonly SKColor _dashboardEntriesGradientBottomColor = SKColors.Transparent;
    private readonly SKColor _eventUnselectedColor = SKColors.White.WithAlpha(128);
    private readonly SKColor _eventSelectedColor = SKColors.White;
    private readonly SKColor _historyEntriesLineColor = SenseColors.TextDarkGrey.ToSKColor();
    private readonly SKColor _historyGraphTitleColor = SenseColors.TextDarkGrey.ToSKColor();
    private readonly SKColor _historyGraphDescriptionColor = SenseColors.TextLightGrey.ToSKColor();

    /// <summary>
    /// Composite format used for both the ceiling label and the dashboard current value, e.g. 125
    /// gives "125%".
    /// </summary>
    private const string PercentageFormat = "{0}%";

    /// <summary>
    /// CalculateEvents stops placing icons once this many have been accepted in a pass.
    /// </summary>
    private const int MaxEventSpheres = 5;

    /// <summary>
    /// Layout heights in device-independent units, applied as HeightRequest; the canvas pixel
    /// height is this times _scale.
    /// </summary>
    private const int DashboardGraphHeight = 230;
    private const int HistoryGraphHeight = 148;
    private const int VentilationTextFontSize = 16;
    private const int FanIconFontSize = 18;
    private const int TimeFontSize = 12;
    private const int MaxPercentageFontSize = 12;
    private const int PercentageFontSize = 10;
    private const int EventIconFontSize = 28;
    private const int EventTextFontSize = 16;
    private const int HistoryGraphFanIconFontSize = 28;
    private const int HistoryGraphTitleFontSize = 18;
    private const int HistoryGraphDescriptionFontSize = 12;
    private const int HistoryGraphValueFontSize = 14;
    private const int BalloonValueFontSize = 16;
    private const float TopLineHeight = 1.5f;
    private const float BottomDotRadius = 1.5f;
    private const int MidnightLineWidth = 2;
    private const int MidnightLineHeight = 10;
    private const int CurrentValueWidth = 2;
    private const int CurrentValueCircleRadius = 5;
    private const int EventLineWidth = 1;
    private const int HistoryGraphTopBarHeight = 48;
    private const int HistoryValuesLineWidth = 1;
    private const int StepLineStrokeWidth = 1;
    private const int StepDotSpacing = 5;
    private const int StepColorRectWidth = 2;
    private const int BalloonWidth = 72;
    private const int BalloonHeight = 32;
    private const int BalloonCornerRadius = 4;
    private const int BalloonTriangleWidth = 16;
    private const int BalloonTriangleHeight = 8;
    private const int BalloonLineWidth = 2;
    private const float BalloonLineDashHeight = 4f;
    private const int MaxPercentageRectangleHeight = 18;
    private const int MaxPercentageRectangleCornerRadius = 2;
    private const int MaxPercentageRectangleMargin = 6;
    private const int LeftMargin = 5;
    private const int RightMargin = 10;
    private const int StepsRightMargin = 5;
    private const int VentilationTextMargin = 8;
    private const int TopLineRightMargin = 12;
    private const int BottomDotsRightMargin = 50;
    private const int CurrentValueBottomMargin = 10;
    private const int EventSphereMargin = 5;
    private const int EventSphereOffset = 2;
    private const int EventSphereRadius = 14;
    private const int StepLineRightMargin = 5;
    private const int HistoryEntriesRightMargin = 58;
    private const int HistoryGraphHorizontalMargin = 10;
    private const int HistoryGraphFanIconRightMargin = 14;
    private const int HistoryGraphFanIconTopOffset = 3;
    private const int HistoryGraphDescriptionTopMargin = 2;
    private const int BalloonTopMargin = 8;
    /// <summary>
    /// Gap, in view units, between the dashboard axis and the y of a zero value; the history layout
    /// uses it only to shift its step bands up.
    /// </summary>
    private const int ZeroValueBottomMargin = 15;
    /// <summary>
    /// Cap on the value headroom added above the data for event icons; CalculateEvents grows it by
    /// half this amount, so at most two enlargements, to 25 and then 50, happen per paint.
    /// </summary>
    private const int MaxValueSpaceForEvents = 50;
    private const int DefaultMaxValue = 100;

    /// <summary>
    /// Value drawn at the top line on the dashboard; SetMaxValue recomputes it from the data and
    /// adds _valueSpaceForEvents.
    /// </summary>
    private float _maxValue = DefaultMaxValue;
    /// <summary>
    /// Extra value units reserved above the data so event icons fit under the top line; reset to
    /// zero at the start of each paint.
    /// </summary>
    private int _valueSpaceForEvents = 0;

    #region Paints

    private SKPaint _fanIconPaint;
    private SKPaint _ventilationTextPaint;
    private SKPaint _currentValueTextPaint;
    private SKPaint _timePaint;
    private SKPaint _maxPercentageValuePaint;
    private SKPaint _maxPercentageRectanglePaint;
    private SKPaint _topLinePaint;
    private SKPaint _bottomDotPaint;
    private SKPaint _midnightLinePaint;
    private SKPaint _chartValuesPaint;
    private SKPaint _currentValuePaint;
    private SKPaint _eventIconPaint;
    private SKPaint _eventLinePaint;
    private SKPaint _eventSelectedPaint;
    private SKPaint _eventTextPaint;
    private SKPaint _eventTimePaint;
    private SKPaint _chartValuesLinePaint;
    private SKPaint _stepLinePaint;
    private SKPaint _stepRectPaint;
    private SKPaint _balloonPaint;
    private SKPaint _balloonValuePaint;
    private SKPaint _balloonLinePaint;
    private SKPaint _historyGraphFanIconPaint;
    private SKPaint _historyGraphTitlePaint;
    private SKPaint _historyGraphDescriptionPaint;
    private SKPaint _historyGraphStepTitlePaint;
    private SKPaint _historyGraphValuePaint;

    #endregion

    #region Graph common properties

    /// <summary>
    /// Canvas pixels per view unit, e.g. a 1080 px canvas in a 360 unit wide view gives 3; every
    /// size constant is multiplied by it.
    /// </summary>
    private float _scale;
    /// <summary>
    /// Largest entry value, with nulls counted as 0, raised to GraphData.CurrentValue; it sets
    /// where the fill gradients start.
    /// </summary>
    private float _maxEntriesValue;
    /// <summary>
    /// Horizontal room kept free at the right edge for the step colour bars; non-zero only on the
    /// dashboard for DeviceType.Sense.
    /// </summary>
    private float _stepsRightMargin;
    /// <summary>
    /// Dashboard y of the top line, where a value equal to _maxValue is drawn.
    /// </summary>
    private float _topLineMidY;
    /// <summary>
    /// Y of the value axis base: the canvas bottom on history, and just above the 24h label on the
    /// dashboard.
    /// </summary>
    private float _graphBottomY;
    /// <summary>
    /// Pixels between neighbouring entries; entry i sits at x = i * spacing, starting at the left
    /// edge.
    /// </summary>
    private float _entriesXSpacing;
    /// <summary>
    /// Pixels per value unit, derived from the usable height divided by the value range.
    /// </summary>
    private float _entriesYSpacing;

    #endregion

    #region Dashboard Graph

    /// <summary>
    /// End of the dashboard curve, computed from GraphData.CurrentValue rather than from an entry.
    /// </summary>
    private SKPoint _currentValuePoint;
    /// <summary>
    /// Right edge of the entry area; the entries are spread evenly from 0 to this x.
    /// </summary>
    private float _endXPosition;
    /// <summary>
    /// Closed fill paths, one per run of plottable entries; the event collision test also reads
    /// them.
    /// </summary>
    private List<SKPath> _segments;

    #endregion

    #region History Graph

    /// <summary>
    /// Canvas point of the selected history entry; it keeps its previous value when no entry
    /// matches CurrentTime.
    /// </summary>
    private SKPoint _currentHistoryPoint;
    /// <summary>
    /// Entry matched by CurrentTime; null when no entry has that exact time, which dims the header
    /// and hides the balloon.
    /// </summary>
    private DeviceGraphDataPoint _currentHistoryDataPoint;
    /// <summary>
    /// Step whose range contains the selected value; its colour tints the marker and, when it is
    /// set, the header.
    /// </summary>
    private SensorInfoStep _currentHistoryPointStep;
    /// <summary>
    /// Points of every history entry in entry order, rebuilt by DrawHistoryGraph and used by the
    /// touch lookup and by the index tests that choose between the header value and the balloon.
    /// </summary>
    private List<SKPoint> _historyGraphPoints;
    /// <summary>
    /// Index chosen by UpdateValue from the touch position; -1 when the finger falls in no slot.
    /// </summary>
    private int _currentHistoryPointIndex;

    #endregion

    #region Events

    /// <summary>
    /// Events accepted by CalculateEvents, each with the baseline-centre point of its icon; later
    /// candidates are tested against these for overlap.
    /// </summary>
    private List<(SKPoint point, DeviceGraphDataPoint entry)> _eventSpheresPointsWithEntries;
    /// <summary>
    /// Translated label drawn at the right end of the dashboard axis; its measured height also
    /// positions the axis.
    /// </summary>
    public string _txt24H;

    #endregion

    #region Touch Effect stuff

    /// <summary>
    /// Id of the finger driving the history drag; -1 while none is down, so moves of other fingers
    /// are ignored.
    /// </summary>
    private long _touchId = -1;
    private SKPoint _previousPoint;
    private SKPoint _point;
    /// <summary>
    /// Translation accumulated while dragging; the paint handler hands it to the canvas after
    /// drawing.
    /// </summary>
    private SKMatrix _matrix;

    #endregion

    /// <summary>
    /// Canvas of the surface being painted; it is valid only inside Canvas_PaintSurface, so every
    /// Draw method must be called from there.
    /// </summary>
    private SKCanvas _canvas;
    /// <summary>
    /// Surface size from the last paint that rebuilt the paints; because it starts at zero size,
    /// the first paint creates them.
    /// </summary>
    private SKImageInfo _imageInfo;

    private SKRect _fanIconBounds;
    private SKRect _graphTitleBounds;
    private SKRect _timeBounds;
    private SKRect _historyGraphFanIconBounds;

    /// <summary>
    /// Resolves services from the static Prism container, which must therefore be set up before any
    /// GraphView is constructed; the time format and the 24h label are fixed here.
    /// </summary>
    public GraphView()
    {
        InitializeComponent();

        _i18NManager = Prism.Ioc.ContainerLocator.Container.Resolve<II18nManager>();
        _unitsManager = Prism.Ioc.ContainerLocator.Container.Resolve<IUnitsManager>();
        _timeFormat = PreferencesHelper.GetDeviceDateTimeFormat(_unitsManager.GetUnitPreferences().Clock);

        _txt24H = _i18NManager.Translate("chart_24h");

        // The GraphType changed handler does not run while the value stays at its Dashboard
        // default, so the dashboard height is set here.
        HeightRequest = DashboardGraphHeight;
    }

    #region Properties
    public GraphDataModel GraphData
    {
        get => (GraphDataModel)GetValue(GraphDataProperty);
        set => SetValue(GraphDataProperty, value);
    }

    public DateTime CurrentTime
    {
        get => (DateTime)GetValue(CurrentTimeProperty);
        set => SetValue(CurrentTimeProperty, value);
    }

    public Color CurrentValueColor
    {
        get => (Color)GetValue(CurrentValueColorProperty);
        set => SetValue(CurrentValueColorProperty, value);
    }

    public GraphViewTypeEnum GraphType
    {
        get => (GraphViewTypeEnum)GetValue(GraphTypeProperty);
        set => SetValue(GraphTypeProperty, value);
    }

    public bool IsEventActive { get; set; }
    #endregion

    #region Property Changed

    /// <summary>
    /// Each changed handler just invalidates the surface; the next PaintSurface reads the new
    /// value.
    /// </summary>
    private static void GraphDataPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        if (bindableObject is GraphView view)
        {
            view.Canvas.InvalidateSurface();
        }
    }

    private static void CurrentTimePropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        if (bindableObject is GraphView view)
        {
            view.Canvas.InvalidateSurface();
        }
    }

    private static void CurrentValueColorPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        if (bindableObject is GraphView view)
        {
            view.Canvas.InvalidateSurface();
        }
    }

    private static void GraphTypePropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        // Heights follow the layout; any value other than History falls back to the dashboard
        // height.
        if (bindableObject is GraphView view && newValue is GraphViewTypeEnum v)
        {
            switch (v)
            {
                case GraphViewTypeEnum.History:
                    view.HeightRequest = HistoryGraphHeight;
                    break;
                case GraphViewTypeEnum.Dashboard:
                default:
                    view.HeightRequest = DashboardGraphHeight;
                    break;
            }

            view.Canvas.InvalidateSurface();
        }
    }

    #endregion

    #region Events

    /// <summary>
    /// Returns early when there is no data, or when the history layout lacks SensorInfo, because
    /// the history y scale needs Ymin and Ymax. Otherwise it fills the shared geometry fields and
    /// draws the chosen layout.
    /// </summary>
    private void Canvas_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
    {
        _canvas = e.Surface.Canvas;
        // Event headroom starts at zero on each paint; CalculateEvents raises it only when icons
        // do not fit.
        _valueSpaceForEvents = 0;

        if (GraphData == null
            || (GraphType == GraphViewTypeEnum.History && GraphData?.SensorInfo == null))
        {
            return;
        }

        // Paint sizes depend on _scale, so the paints are rebuilt only when the surface size
        // changes, which includes the first paint.
        if (e.Info.Width != _imageInfo.Width || e.Info.Height != _imageInfo.Height)
        {
            _imageInfo = e.Info;

            // Scale is canvas pixels over view width, e.g. 1080 / 360 = 3.
            _scale = (float)(Canvas.CanvasSize.Width / Width);

            SetupPaints();
        }

        // Measured on every paint because the texts come from GraphData, which can change without
        // a size change.
        MeasureTextsBounds();
        // Sets _maxValue and _maxEntriesValue, which the spacing and point calculations below
        // read.
        SetMaxValue();

        if (!GraphData.Entries.IsNullOrEmpty())
        {
            switch (GraphType)
            {
                case GraphViewTypeEnum.History:
                    _canvas.Clear(SKColors.White);

                    // History keeps HistoryEntriesRightMargin free on the right. With a width of
                    // 1080 and a scale of 3 the entries end at 1080 - 174 = 906, and 24 entries
                    // give a spacing of 37.75.
                    _endXPosition = _imageInfo.Width - (HistoryEntriesRightMargin * _scale);
                    _entriesXSpacing = _endXPosition / GraphData.Entries.Count;
                    _graphBottomY = _imageInfo.Height;
                    // Fits Ymin to Ymax between the canvas bottom and the header, e.g. a height of
                    // 444, a header of 48 * 3 = 144 and a range of 0 to 40 give 300 / 40 = 7.5 px
                    // per unit.
                    _entriesYSpacing = (_graphBottomY - (HistoryGraphTopBarHeight * _scale)) / (GraphData.SensorInfo.Ymax - GraphData.SensorInfo.Ymin);

                    // History draws its step bars at the very right edge, so no extra margin is
                    // kept.
                    _stepsRightMargin = 0;

                    // Order matters: the current point and step are set first for colouring,
                    // DrawSteps lies under the curve, and DrawHistoryGraph fills
                    // _historyGraphPoints, which the header and the balloon test by index.
                    CalculateCurrentValuePoint();
                    DrawSteps();
                    DrawHistoryGraph();
                    DrawHistoryGraphTopBar();

                    // The marker is dark grey unless the selected value falls inside a step.
                    var valueColor = SenseColors.TextDarkGrey.ToSKColor();
                    if (_currentHistoryPointStep != null)
                    {
                        valueColor = GetStepColor((SensorColorType)_currentHistoryPointStep.ColorType);
                    }

                    DrawCurrentValue(_currentHistoryPoint, valueColor);
                    break;
                case GraphViewTypeEnum.Dashboard:
                default:
                    // Only Sense dashboards draw step bars, so only they reserve room for them on
                    // the right.
                    _stepsRightMargin = GraphData.DeviceType == DeviceType.Sense ? StepsRightMargin * _scale : 0;

                    _endXPosition = _imageInfo.Width - (BottomDotsRightMargin * _scale) - _stepsRightMargin;
                    _entriesXSpacing = _endXPosition / GraphData.Entries.Count;
                    // The top line sits half an icon height plus one line width down, so the icon
                    // row fits above it.
                    _topLineMidY = _fanIconBounds.Height / 2f + TopLineHeight * _scale;
                    // The axis base sits half the 24h label height above the canvas bottom, nudged
                    // by the line width and by half the current-value margin.
                    _graphBottomY = _imageInfo.Height - _timeBounds.Height / 2 + TopLineHeight * _scale - CurrentValueBottomMargin * _scale / 2;

                    // The Y spacing and the current point are calculated here, and CalculateEvents
                    // recalculates them with the final _maxValue, event headroom included.
                    CalculateEntriesYSpacing();
                    CalculateCurrentValuePoint();

                    // May raise _maxValue with event headroom and rebuild the spacing, current
                    // point and segments; the next call then builds the final segments again from
                    // the final values.
                    CalculateEvents();
                    CreateGraphSegments();

                    // Cleared to transparent after all calculations, so the host background shows
                    // behind the chart.
                    _canvas.Clear(SKColors.Transparent);

                    // Waves and HealthBoxGo get the title bar with the ceiling label and Sense
                    // gets step bands; other device types get neither.
                    switch (GraphData.DeviceType)
                    {
                        case DeviceType.Waves:
                        case DeviceType.HealthBoxGo:
                            DrawDashboardGraphTopBar();
                            break;
                        case DeviceType.Sense:
                            DrawSteps();
                            break;
                    }

                    // Drawn back to front: axis marks, filled curve, event icons, then the
                    // current-value marker on top.
                    DrawBottomDots();
                    DrawGraphSegments();
                    DrawEvents();
                    DrawCurrentValue(_currentValuePoint, CurrentValueColor.ToSKColor());
                    break;
            }
        }
        else
        {
            // Without entries nothing is drawn, so the previous chart is cleared away.
            _canvas.Clear(SKColors.Transparent);
        }

        // Hands the drag translation to the canvas once drawing is done.
        _canvas.SetMatrix(_matrix);
    }

    #endregion

    #region Drawing

    #region General
    /// <summary>
    /// The usable height runs from the top line down to ZeroValueBottomMargin above the bottom. It
    /// is divided by the value range: the padded _maxValue for sensors, or _maxValue - Ymin for
    /// Airo when SensorInfo is present, so event headroom compresses the curve. For example, 150
    /// px over 125 gives 1.2 px per percent.
    /// </summary>
    private void CalculateEntriesYSpacing()
    {
        var maxValue = GraphData.DeviceType switch
        {
            DeviceType.Waves or DeviceType.HealthBoxGo => _maxValue,
            DeviceType.Sense => GraphData.SensorInfo != null ? _maxValue - GraphData.SensorInfo.Ymin : _maxValue,
            _ => _maxValue
        };
        
        _entriesYSpacing = (_graphBottomY - (ZeroValueBottomMargin * _scale) - _topLineMidY) / maxValue;
    }

    /// <summary>
    /// Lays out the dashboard header from left to right: fan icon, then name, then a line running
    /// to the ceiling label at the right edge, all centred on _topLineMidY.
    /// </summary>
    private void DrawDashboardGraphTopBar()
    {
        var ventilationTextStartX = LeftMargin * _scale;

        // Draw ventilation fan icon
        _canvas.DrawText("\ue94b", ventilationTextStartX, _fanIconBounds.Height, _fanIconPaint);

        // Advances the x cursor past the icon; the icon width is truncated to whole pixels.
        ventilationTextStartX += (int)_fanIconBounds.Width + VentilationTextMargin * _scale;
        
        // Draw graph title
        if (!string.IsNullOrEmpty(GraphData.Name))
        {
            _canvas.DrawText(GraphData.Name, ventilationTextStartX, _topLineMidY + (_graphTitleBounds.Height / 2), _ventilationTextPaint);
        }
        
        // Draw max percentage
        var maxPercentageNeedsRectangle = _maxValue > DefaultMaxValue;
        // A ceiling above 100 is shown as bold coloured text on a white rounded tag, e.g. 150
        // gives a tag reading 150%; a ceiling of 100 is plain white text.
        if (maxPercentageNeedsRectangle)
        {
            _maxPercentageValuePaint.TextSize = PercentageFontSize * _scale;
            _maxPercentageValuePaint.Color = CurrentValueColor.ToSKColor();
            // Size, colour and typeface are set on the shared paint on each call because the two
            // cases leave it in different states.
            _maxPercentageValuePaint.Typeface = SkiaSharpHelper.LoadTtfFont(EmbeddedResource.Bold);
        }
        else
        {
            _maxPercentageValuePaint.TextSize = MaxPercentageFontSize * _scale;
            _maxPercentageValuePaint.Color = SKColors.White;
            _maxPercentageValuePaint.Typeface = SkiaSharpHelper.LoadTtfFont(EmbeddedResource.SemiBold);
        }

        // The paint is right-aligned, so this x is the right edge of the ceiling text.
        var maxPercentageStartX = _imageInfo.Width - RightMargin * _scale;
        var maxPercentageText = string.Format(PercentageFormat, _maxValue);
        var maxPercentageValueBounds = GetTextBounds(maxPercentageText, _maxPercentageValuePaint);
        
        if (maxPercentageNeedsRectangle)
        {
            // The tag spans the text plus MaxPercentageRectangleMargin on each side, is
            // MaxPercentageRectangleHeight tall, and is centred vertically on the top line.
            _canvas.DrawRoundRect(
                maxPercentageStartX - maxPercentageValueBounds.Width - MaxPercentageRectangleMargin * _scale, 
                _topLineMidY + (TopLineHeight * _scale) / 2 - maxPercentageValueBounds.Height / 2 - (MaxPercentageRectangleHeight * _scale - maxPercentageValueBounds.Height) / 2, 
                maxPercentageValueBounds.Width + MaxPercentageRectangleMargin * _scale * 2, 
                MaxPercentageRectangleHeight * _scale, 
                MaxPercentageRectangleCornerRadius * _scale, 
                MaxPercentageRectangleCornerRadius * _scale, 
                _maxPercentageRectanglePaint);
        }
        _canvas.DrawText(maxPercentageText, maxPercentageStartX, _topLineMidY + maxPercentageValueBounds.Height / 2, _maxPercentageValuePaint);
        
        // Draw top line
        ventilationTextStartX += (int)_graphTitleBounds.Width + VentilationTextMargin * _scale;
        // The line starts one margin after the title and stops TopLineRightMargin short of the
        // ceiling text, so it shortens as the label widens.
        _canvas.DrawLine(ventilationTextStartX, 
            _topLineMidY + (TopLineHeight * _scale), 
            _imageInfo.Width - maxPercentageValueBounds.Width - TopLineRightMargin * _scale - RightMargin * _scale, 
            _topLineMidY + (TopLineHeight * _scale), _topLinePaint);
    }

    /// <summary>
    /// Draws the history header: sensor icon, name and description on the left, and on the right
    /// the value of the newest entry when that entry is the selected one.
    /// </summary>
    private void DrawHistoryGraphTopBar()
    {
        // When a step is selected, the icon, step label and value take the colour of the step that
        // contains the newest entry, not of the selected entry.
        if (_currentHistoryPointStep != null)
        {
            var lastEntryValue = GraphData.Entries.LastOrDefault()?.Value ?? GraphData.SensorInfo.Ymin;
            var lastEntryStep = GetSensorInfoStep(lastEntryValue);
            var lastEntryStepColor = GetStepColor(lastEntryStep != null ? lastEntryStep.ColorType.Value : SensorColorType.Unknown);

            _historyGraphFanIconPaint.Color = lastEntryStepColor;
            _historyGraphStepTitlePaint.Color = lastEntryStepColor;
            _historyGraphValuePaint.Color = lastEntryStepColor;
        }

        var iconStartX = HistoryGraphHorizontalMargin * _scale;

        // The header is drawn at full opacity only while the newest entry is selected (compared by
        // reference); an earlier selection, or none, halves the alpha.
        byte alpha = 255;
        if (_currentHistoryDataPoint != GraphData.Entries?.Last())
        {
            alpha = 128;
        }

        _historyGraphFanIconPaint.Color = _historyGraphFanIconPaint.Color.WithAlpha(alpha);
        _historyGraphTitlePaint.Color = _historyGraphTitlePaint.Color.WithAlpha(alpha);
        _historyGraphDescriptionPaint.Color = _historyGraphDescriptionPaint.Color.WithAlpha(alpha);
        
        // The icon baseline centres the icon vertically in the bar, lifted by
        // HistoryGraphFanIconTopOffset.
        _canvas.DrawText(DashboardHelper.GetSensorTypeIcon(GraphData.SensorType), iconStartX, (HistoryGraphTopBarHeight * _scale + _historyGraphFanIconBounds.Height) / 2 - HistoryGraphFanIconTopOffset * _scale, _historyGraphFanIconPaint);

        var titleStartX = iconStartX + _historyGraphFanIconBounds.Width + HistoryGraphFanIconRightMargin * _scale;
        if (!string.IsNullOrEmpty(GraphData.Name))
        {
            // The name baseline sits just above the middle of the bar and the description's top
            // just below it, separated by HistoryGraphDescriptionTopMargin.
            _canvas.DrawText(GraphData.Name, titleStartX, ((HistoryGraphTopBarHeight - HistoryGraphDescriptionTopMargin) * _scale) / 2, _historyGraphTitlePaint);
        }
        
        if (!string.IsNullOrEmpty(GraphData.Description))
        {
            var graphDescriptionBounds = GetTextBounds(GraphData.Description, _historyGraphDescriptionPaint);
            _canvas.DrawText(GraphData.Description, titleStartX, ((HistoryGraphTopBarHeight + HistoryGraphDescriptionTopMargin) * _scale) / 2 + graphDescriptionBounds.Height, _historyGraphDescriptionPaint);
        }

        // The right-hand value appears only when the selected point is the last plotted one; for
        // any other selection DrawCurrentValue draws the balloon instead. IndexOf finds the first
        // point with equal coordinates.
        if (_currentHistoryDataPoint != null && !_historyGraphPoints.IsNullOrEmpty() && _historyGraphPoints.IndexOf(_currentHistoryPoint) == _historyGraphPoints.Count - 1)
        {
            // An entry without a value is shown as Ymin.
            double currentValue = _currentHistoryDataPoint.Value ?? GraphData.SensorInfo.Ymin;
            var unit = GraphData.SensorInfo.Unit;
            var sensorType = GraphData.SensorType;
            
            switch (sensorType)
            {
                // Temperatures are converted into the preferred unit and rounded to one decimal;
                // other sensors keep the value and the unit from SensorInfo.
                case SensorType.Temperature:
                    (currentValue, unit) = GetTemperatureValueAndUnit(currentValue);
                    break;
            }
            
            var valueString = $"{currentValue} {unit}";
            
            // With a step label, the label and the value are stacked right-aligned, the value 4
            // units below the label baseline at 22 units; without a label, a larger value is
            // centred vertically in the bar.
            if (_currentHistoryPointStep != null && !string.IsNullOrEmpty(_currentHistoryPointStep.Label))
            {
                _canvas.DrawText(_currentHistoryPointStep.Label, _imageInfo.Width - (RightMargin * _scale), 22 * _scale, _historyGraphStepTitlePaint);
                var valueBounds = GetTextBounds(valueString, _historyGraphValuePaint);
                _canvas.DrawText(valueString, _imageInfo.Width - (RightMargin * _scale), 22 * _scale + 4 * _scale + valueBounds.Height, _historyGraphValuePaint);
            }
            else
            {
                _historyGraphValuePaint.TextSize = HistoryGraphTitleFontSize * _scale;
                _historyGraphValuePaint.Typeface = SkiaSharpHelper.LoadTtfFont(EmbeddedResource.SemiBold);
                var valueBounds = GetTextBounds(valueString, _historyGraphValuePaint);
                _canvas.DrawText(valueString, _imageInfo.Width - (RightMargin * _scale), (HistoryGraphTopBarHeight * _scale + valueBounds.Height) / 2, _historyGraphValuePaint);
            }
        }
    }

    /// <summary>
    /// Marks the time axis with a dot for each entry on a full hour, and with a vertical tick
    /// instead when that hour is midnight; entries between full hours get no mark.
    /// </summary>
    private void DrawBottomDots()
    {
        foreach (var entry in GraphData.Entries)
        {
            // Only draw dots for full hours
            if (entry.DateTime.Minute == 0)
            {
                // The x is recovered with IndexOf, so it is the slot of the first entry equal to
                // this one.
                var dotPosition = _entriesXSpacing * GraphData.Entries.IndexOf(entry);
                if (entry.DateTime.Hour == 0)
                {
                    // Draw the midnight lines
                    _canvas.DrawLine(dotPosition, _graphBottomY - (MidnightLineHeight * _scale) / 2, dotPosition, _graphBottomY + (MidnightLineHeight * _scale) / 2, _midnightLinePaint);
                }
                else
                {
                    // Draw the other dots
                    _canvas.DrawCircle(dotPosition, _graphBottomY, BottomDotRadius * _scale, _bottomDotPaint);
                }
            }
        }

        // The 24h label is right-aligned at the right margin, left of any room kept for step bars,
        // with its middle on the axis.
        _canvas.DrawText(_txt24H, _imageInfo.Width - RightMargin * _scale - _stepsRightMargin, _graphBottomY + _timeBounds.Height / 2, _timePaint);
    }

    /// <summary>
    /// Builds the dashboard fill as separate closed paths. A null value, or one below
    /// SensorInfo.Ymin, ends the current run. Each run starts with MoveTo at its first point, joins
    /// later points with cubics, and is closed by lines down to the axis and back. Here
    /// previousPoint holds the run's first point and startPoint its latest one. Example: values 10,
    /// null, 20, 30 give a zero-area path at the first x, then one path over 20 and 30 that
    /// continues to _currentValuePoint.
    /// </summary>
    private void CreateGraphSegments()
    {
        SKPoint? previousPoint = null, startPoint = null;
        var path = new SKPath();
        _segments = new List<SKPath>();
        foreach (var entry in GraphData.Entries)
        {
            var positionX = _entriesXSpacing * GraphData.Entries.IndexOf(entry);
            // Dashboard data may come without SensorInfo (the ventilation chart until its ranges
            // arrive); then no value counts as below the range.
            if (entry.Value == null || entry.Value < GraphData.SensorInfo?.Ymin)
            {
                if (previousPoint != null && startPoint != null)
                {
                    path.LineTo(new SKPoint(startPoint.Value.X, _graphBottomY));
                    path.LineTo(new SKPoint(previousPoint.Value.X, _graphBottomY));
                    path.LineTo(previousPoint.Value);
                    _segments.Add(path);

                    previousPoint = null;
                    startPoint = null;
                    path = new SKPath();
                }
                continue;
            }
            // _maxValue maps to _topLineMidY and 0 maps to ZeroValueBottomMargin above the axis,
            // e.g. _maxValue 125, spacing 1.2 and a top line at 30 put the value 25 at 30 + 100 *
            // 1.2 = 150.
            var positionY = (_maxValue - entry.Value.Value) * _entriesYSpacing + _topLineMidY;
            var currentPoint = new SKPoint(positionX, positionY);
            if (previousPoint == null)
            {
                previousPoint = currentPoint;
                path.MoveTo(previousPoint.Value);
            }
            else
            {
                // The control points lie level with each end, so the curve is flat at every data
                // point; only the width of the size argument is used.
                var (_, firstControlPoint, _, secondControlPoint) = CalculateCubicInfo(
                    startPoint.Value,
                    currentPoint,
                    new SKSize(_entriesXSpacing, (float)(_fanIconBounds.Height - _graphBottomY)));
                path.CubicTo(firstControlPoint, secondControlPoint, currentPoint);
            }
            startPoint = currentPoint;
        }
        // The last run is extended by a cubic to the current-value point, so the fill reaches the
        // marker.
        if (previousPoint != null && startPoint != null)
        {
            var (_, firstControlPoint, _, secondControlPoint) = CalculateCubicInfo(
                startPoint.Value,
                _currentValuePoint,
                new SKSize(_entriesXSpacing, (float)(_fanIconBounds.Height - _graphBottomY)));
            path.CubicTo(firstControlPoint, secondControlPoint, _currentValuePoint);

            path.LineTo(new SKPoint(_currentValuePoint.X, _graphBottomY));
            path.LineTo(new SKPoint(previousPoint.Value.X, _graphBottomY));
            path.LineTo(previousPoint.Value);
            _segments.Add(path);
        }
    }

    /// <summary>
    /// All segments share one vertical gradient that starts _maxEntriesValue spacings above the
    /// zero line and ends just below the axis; Clamp holds the end colours beyond that span.
    /// </summary>
    private void DrawGraphSegments()
    {
        _chartValuesPaint.Shader = SKShader.CreateLinearGradient(new SKPoint(0, _graphBottomY - (ZeroValueBottomMargin * _scale) - _maxEntriesValue * _entriesYSpacing), new SKPoint(0, _graphBottomY + TopLineHeight * _scale), new[] { _dashboardEntriesGradientTopColor, _dashboardEntriesGradientBottomColor }, null, SKShaderTileMode.Clamp);
        foreach (var segment in _segments)
        {
            _canvas.DrawPath(segment, _chartValuesPaint);
        }
    }

    /// <summary>
    /// Draws the coloured range bands. Steps are stacked in list order from the bottom, with each
    /// step's bar running from its own top down to the previous step's top, so the list is read as
    /// lowest range first.
    /// </summary>
    private void DrawSteps()
    {
        if (GraphData.SensorInfo?.SensorInfoSteps != null)
        {
            var previousStepBottomY = GraphType == GraphViewTypeEnum.History ? _graphBottomY - ZeroValueBottomMargin * _scale : _graphBottomY;
            foreach (var step in GraphData.SensorInfo.SensorInfoSteps)
            {
                var stepTopYPosition = 0f;
                switch (GraphType)
                {
                    case GraphViewTypeEnum.Dashboard:
                        // A step whose upper margin is at or below Ymax ends at that value's y; a
                        // step without an upper margin, or with one above Ymax, reaches the top
                        // line.
                        stepTopYPosition = step.UpperMargin != null && step.UpperMargin <= GraphData.SensorInfo.Ymax ? CalculateHistoryValueYPosition(step.UpperMargin) : _topLineMidY;
                        break;
                    case GraphViewTypeEnum.History:
                        stepTopYPosition = step.UpperMargin != null && step.UpperMargin <= GraphData.SensorInfo.Ymax ? CalculateHistoryValueYPosition(step.UpperMargin) : (HistoryGraphTopBarHeight * _scale);
                        break;
                }
                // History bands are shifted up by ZeroValueBottomMargin as a whole.
                var correctedStepTopYPosition = stepTopYPosition - (GraphType == GraphViewTypeEnum.History ? ZeroValueBottomMargin * _scale : 0);

                // Draw Step Line
                if (GraphData.SensorInfo.SensorInfoSteps.IndexOf(step) < GraphData.SensorInfo.SensorInfoSteps.Count - 1)
                {
                    // A dotted separator is drawn at the top of every step except the last, across
                    // the width minus the right margins.
                    _canvas.DrawLine(0, correctedStepTopYPosition, _imageInfo.Width - (StepLineRightMargin * _scale) - _stepsRightMargin, correctedStepTopYPosition, _stepLinePaint);
                }

                // Draw Step Rectangle
                if (step.ColorType != SensorColorType.Unknown)
                {
                    // Steps whose ColorType is Unknown get no bar but still move the stacking
                    // position.
                    _stepRectPaint.Color = GetStepColor((SensorColorType)step.ColorType);
                    // The bar is StepColorRectWidth wide at the right edge and starts half a bar
                    // width below the step top, leaving a small gap between adjacent bars.
                    _canvas.DrawRect(_imageInfo.Width - 2 * _scale - _stepsRightMargin, correctedStepTopYPosition + (StepColorRectWidth * _scale) / 2, 
                        StepColorRectWidth * _scale, previousStepBottomY - correctedStepTopYPosition - ((StepColorRectWidth * _scale) / 2), _stepRectPaint);
                }
                
                previousStepBottomY = correctedStepTopYPosition;
            }
        }
    }

    /// <summary>
    /// Plots every history entry, a null value as Ymin, as one smooth stroked line. It then closes
    /// the same path along the bottom and fills it with a gradient, keeping the points for the
    /// touch lookup.
    /// </summary>
    private void DrawHistoryGraph()
    {
        SKPoint? previousPoint = null;
        var path = new SKPath();
        _historyGraphPoints = new List<SKPoint>();
        
        foreach (var entry in GraphData.Entries)
        {
            var positionX = _entriesXSpacing * GraphData.Entries.IndexOf(entry);
            
            var positionY = CalculateHistoryValueYPosition(entry.Value);
            
            var currentPoint = new SKPoint(positionX, positionY);
            
            if (previousPoint == null)
            {
                path.MoveTo(currentPoint);
            }
            else
            {
                // CalculateCubicInfo ignores the height of the size; the curve is flat at each
                // point.
                var (_, firstControlPoint, _, secondControlPoint) = CalculateCubicInfo(
                    previousPoint.Value,
                    currentPoint,
                    new SKSize(_entriesXSpacing, _graphBottomY - HistoryGraphTopBarHeight * _scale));
                
                path.CubicTo(firstControlPoint, secondControlPoint, currentPoint);
            }
            _historyGraphPoints.Add(currentPoint);
            previousPoint = currentPoint;
        }

        _canvas.DrawPath(path, _chartValuesLinePaint);
        
        // The gradient starts at the y of _maxEntriesValue and fades out at the canvas bottom.
        _chartValuesPaint.Shader = SKShader.CreateLinearGradient(new SKPoint(0, _graphBottomY - _entriesYSpacing * (_maxEntriesValue - GraphData.SensorInfo.Ymin)), new SKPoint(0, _graphBottomY), new[] { _historyEntriesGradientTopColor, _dashboardEntriesGradientBottomColor }, null, SKShaderTileMode.Clamp);
        // The path has already been stroked, so these closing edges only shape the fill;
        // previousPoint is set because the entries are non-empty here.
        path.LineTo(previousPoint.Value.X, _graphBottomY);
        path.LineTo(_historyGraphPoints[0].X, _graphBottomY);
        
        _canvas.DrawPath(path, _chartValuesPaint);
        
    }

    #endregion

    #region Events

    /// <summary>
    /// Places at most MaxEventSpheres event icons, lowest Priority value first. Each pass
    /// recomputes the scale values and segments, then walks the candidates. When one cannot fit
    /// under the top line, the headroom is raised by 25 and the whole pass restarts; once the
    /// headroom has reached 50, such candidates are skipped.
    /// </summary>
    private void CalculateEvents()
    {
        // A deferred query, re-evaluated on each pass; OrderBy is stable, so equal priorities keep
        // their entry order.
        var randomEntriesWithEvents = GraphData.Entries
            .Where(x => x.Event != null)
            .OrderBy(x => x.Event.Priority);
        
        var notAllEventsFit = true;
        while (notAllEventsFit)
        {
            notAllEventsFit = false;
            
            // The max value, the spacing, the current point and the segments must be rebuilt in
            // this order on every pass, because the collision test reads _segments, which end at
            // the current point and depend on _entriesYSpacing, which depends on _maxValue plus the
            // reserved event space.
            SetMaxValue();
            CalculateEntriesYSpacing();
            CalculateCurrentValuePoint();
            CreateGraphSegments();
            
            _eventSpheresPointsWithEntries = new List<(SKPoint point, DeviceGraphDataPoint entry)>();
            foreach (var entryWithEvent in randomEntriesWithEvents)
            {
                // An event needs a value to sit on and an icon to draw.
                if (entryWithEvent.Value == null || string.IsNullOrEmpty(entryWithEvent.Event.Icon))
                {
                    continue;
                }
        
                var eventXPosition = GraphData.Entries.IndexOf(entryWithEvent) * _entriesXSpacing;
                // Skips a candidate that lies horizontally closer than (EventSphereRadius +
                // EventSphereMargin) * _scale to an accepted icon, so the higher-priority event
                // keeps the spot.
                if (!_eventSpheresPointsWithEntries.IsNullOrEmpty() && _eventSpheresPointsWithEntries.Any(x => Math.Abs(eventXPosition - GraphData.Entries.IndexOf(x.entry) * _entriesXSpacing) < (EventSphereRadius + EventSphereMargin) * _scale))
                {
                    continue;
                }

                var eventText = DashboardHelper.GetEventIcon(entryWithEvent.Event.Icon);
                var eventTextBounds = GetTextBounds(eventText, _eventIconPaint);
                // Skips an icon whose left edge, less the margin, would fall left of the canvas.
                if (eventXPosition - (eventTextBounds.Width / 2) - (EventSphereMargin * _scale) < 0)
                {
                    continue;
                }
        
                var eventPointY = entryWithEvent.Value.Value;
                
                // The starting y is EventSphereMargin above the curve at this entry, in the
                // dashboard value scale.
                var positionY = (_maxValue - eventPointY) * _entriesYSpacing + _topLineMidY - EventSphereMargin * _scale;

                // CalculateEventTopYPosition
                positionY = CalculateEventTopYPosition(_segments, eventXPosition, positionY, eventTextBounds.Height / 2 - 1 * _scale, HistoryGraphTopBarHeight * _scale, eventTextBounds);

                // A negative result means the icon would reach the top line.
                if (positionY < 0)
                {
                    if (_valueSpaceForEvents >= MaxValueSpaceForEvents)
                    {
                        continue;
                    }

                    // Raises the headroom by 25, e.g. a ceiling of 100 becomes 125, and the curve
                    // is compressed to leave room above it.
                    _valueSpaceForEvents += MaxValueSpaceForEvents / 2;
                    // Retry the calculation with more space allocation
                    notAllEventsFit = true;
                    break;
                }

                _eventSpheresPointsWithEntries.Add((new SKPoint(eventXPosition, positionY), entryWithEvent));

                // Ends the pass once the cap is reached; the remaining lower-priority events are
                // dropped.
                if (_eventSpheresPointsWithEntries.Count >= MaxEventSpheres)
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Draws each placed icon with a line down toward the axis. The icon whose rectangle contains
    /// the last tap is highlighted with a white pill holding the icon and label, its time at the
    /// axis and a longer line, and this sets IsEventActive.
    /// </summary>
    private void DrawEvents()
    {
        IsEventActive = false;
        
        foreach (var eventSpheresPointsWithEntry in _eventSpheresPointsWithEntries)
        {
            var entry = eventSpheresPointsWithEntry;

            var eventText = DashboardHelper.GetEventIcon(entry.entry.Event.Icon);
            var bounds = GetTextBounds(eventText, _eventIconPaint);

            // The icon rectangle spans the icon width centred on the point, with the point on its
            // bottom edge, matching the centred text baseline.
            var eventActive = CheckIfEventIsActive(new SKRect(entry.point.X - bounds.Width / 2, entry.point.Y - bounds.Height, entry.point.X + bounds.Width / 2, entry.point.Y));
            var eventColor = eventActive ? _eventSelectedColor : _eventUnselectedColor;
            _eventIconPaint.Color = eventColor;
            _eventLinePaint.Color = eventColor;

            if (eventActive)
            {
                IsEventActive = true;

                var eventTextBounds = GetTextBounds(entry.entry.Event.Label, _eventTextPaint);
                
                var eventActiveRightMargin = bounds.Width / 4;
                var eventActiveWidth = eventTextBounds.Width + eventActiveRightMargin;
                // The pill is shifted left of the point by half the label width and an eighth of
                // the icon width. It is then pushed right if its left cap would leave the canvas,
                // and left if its right cap would; e.g. a start of -6 moves it right by 6.
                var eventActivePositionX = entry.point.X - (eventTextBounds.Width / 2) - (bounds.Width / 8);

                var start = eventActivePositionX - bounds.Width / 2 - 2 * _scale;
                if (start < 0)
                {
                    eventActivePositionX -= start;
                }

                var end = eventActivePositionX + eventActiveWidth + bounds.Width / 2 + 2 * _scale;
                if (end > _imageInfo.Width)
                {
                    eventActivePositionX -= end - _imageInfo.Width;
                }

                // The pill top is one icon font size plus half a unit above the point; its bottom
                // is the point.
                var eventActivePositionY = entry.point.Y - EventIconFontSize * _scale - 0.5f * _scale;

                // The outline is two arcs, each one icon width across, joined by straight bottom
                // and top edges.
                var eventPath = new SKPath();
                eventPath.MoveTo(eventActivePositionX - 2 * _scale, eventActivePositionY);

                var arc1Rect = new SKRect(eventActivePositionX - 2 * _scale - bounds.Width / 2, eventActivePositionY, eventActivePositionX - 2 * _scale + bounds.Width / 2, entry.point.Y);
                eventPath.ArcTo(arc1Rect, -90, 180, false);
                eventPath.LineTo(eventActivePositionX + eventActiveWidth, entry.point.Y);

                var arc2Rect = new SKRect(eventActivePositionX + eventActiveWidth - bounds.Width / 2, eventActivePositionY, eventActivePositionX + eventActiveWidth + bounds.Width / 2, entry.point.Y);
                eventPath.ArcTo(arc2Rect, 90, -180, false);
                eventPath.LineTo(eventActivePositionX - 2 * _scale, eventActivePositionY);
                _canvas.DrawPath(eventPath, _eventSelectedPaint);

                _canvas.DrawText(eventText, eventActivePositionX, entry.point.Y - 2 * _scale, _eventIconPaint);

                _eventTextPaint.Color = CurrentValueColor.ToSKColor();
                _canvas.DrawText(entry.entry.Event.Label, eventActivePositionX + bounds.Width * 2 / 5, entry.point.Y - bounds.Height / 2 + eventTextBounds.Height / 2 - 1 * _scale, _eventTextPaint);

                // The event time is centred under the icon at the axis, in the clock format read
                // at construction.
                _canvas.DrawText(entry.entry.DateTime.ToString(_timeFormat), entry.point.X, _graphBottomY - (CurrentValueBottomMargin * _scale), _eventTimePaint);

                // The highlighted line ends higher, at twice MidnightLineHeight above the axis,
                // leaving room for the time text.
                _canvas.DrawLine(entry.point.X, _graphBottomY - (MidnightLineHeight * 2 * _scale), entry.point.X, entry.point.Y, _eventLinePaint);
            }
            else
            {
                _canvas.DrawText(eventText, entry.point.X, entry.point.Y - 2 * _scale, _eventIconPaint);

                _canvas.DrawLine(entry.point.X, _graphBottomY - CurrentValueBottomMargin * _scale, entry.point.X, entry.point.Y, _eventLinePaint);
            }
        }
    }
    #endregion

    #region Current Value
    /// <summary>
    /// On history, selects the entry whose DateTime equals CurrentTime and derives its step and
    /// point; with no match only the entry is cleared. On the dashboard, places the marker from
    /// GraphData.CurrentValue one spacing past the last entry slot, plus one pixel.
    /// </summary>
    private void CalculateCurrentValuePoint()
    {
        switch (GraphType)
        {
            case GraphViewTypeEnum.History:
                _currentHistoryDataPoint = GraphData.Entries?.FirstOrDefault(x => x.DateTime == CurrentTime);
                if (_currentHistoryDataPoint != null)
                {
                    var currentValue = _currentHistoryDataPoint.Value ?? GraphData.SensorInfo.Ymin;
                    _currentHistoryPointStep = GetSensorInfoStep(currentValue);
                    _currentHistoryPoint = new SKPoint(_entriesXSpacing * GraphData.Entries.IndexOf(_currentHistoryDataPoint), CalculateHistoryValueYPosition(_currentHistoryDataPoint.Value));
                }
                break;
            case GraphViewTypeEnum.Dashboard:
            default:
                // Uses the same value mapping as the segments, e.g. a spacing of 37.75 and 24
                // entries put x at 907.
                _currentValuePoint = new SKPoint(_entriesXSpacing * GraphData.Entries.Count + 1, (_maxValue - GraphData.CurrentValue) * _entriesYSpacing + _topLineMidY);
                break;
        }
    }

    /// <summary>
    /// Draws the marker as a filled circle with a ring: white fill and coloured ring on the
    /// dashboard, coloured fill and white ring on history. A vertical line then runs from the
    /// marker down toward the axis, and history also draws a value balloon when the selection is
    /// not the last point.
    /// </summary>
    private void DrawCurrentValue(SKPoint currentValuePoint, SKColor color)
    {
        // Draw cirlce at end of graph
        _currentValuePaint.Color = GraphType == GraphViewTypeEnum.History ? color : SKColors.White; 
        _currentValuePaint.Style = SKPaintStyle.Fill;
        _canvas.DrawCircle(currentValuePoint, CurrentValueCircleRadius * _scale, _currentValuePaint);

        // Draw currentValue circle
        _currentValuePaint.Color = GraphType == GraphViewTypeEnum.History ? SKColors.White : color;
        _currentValuePaint.Style = SKPaintStyle.Stroke;
        _canvas.DrawCircle(currentValuePoint, CurrentValueCircleRadius * _scale, _currentValuePaint);

        float bottomY;
        switch (GraphType)
        {
            case GraphViewTypeEnum.History:
                bottomY = _graphBottomY;

                // Draw Balloon
                if (_historyGraphPoints.IndexOf(currentValuePoint) < _historyGraphPoints.Count - 1 && _currentHistoryDataPoint != null)
                {
                    _balloonPaint.Color = color;
                    _balloonLinePaint.Color = color;
                    
                    // The balloon is centred on the marker but clamped at the left canvas edge
                    // only.
                    var balloonStartX = currentValuePoint.X - BalloonWidth * _scale / 2;
                    if (balloonStartX < 0)
                    {
                        balloonStartX = 0;
                    }
                    
                    _canvas.DrawRoundRect(balloonStartX, BalloonTopMargin * _scale, BalloonWidth * _scale, BalloonHeight * _scale, BalloonCornerRadius * _scale, BalloonCornerRadius * _scale, _balloonPaint);

                    // A diamond centred on the balloon's bottom edge; its upper half merges into
                    // the balloon, leaving a pointer below it.
                    var balloonTrianglePath = new SKPath();
                    balloonTrianglePath.MoveTo(currentValuePoint.X - BalloonTriangleWidth * _scale / 2, (BalloonTopMargin * _scale) + (BalloonHeight * _scale));
                    balloonTrianglePath.LineTo(currentValuePoint.X, (BalloonTopMargin * _scale) + (BalloonHeight * _scale) - (BalloonTriangleHeight * _scale));
                    balloonTrianglePath.LineTo(currentValuePoint.X + BalloonTriangleWidth * _scale / 2, (BalloonTopMargin * _scale) + (BalloonHeight * _scale));
                    balloonTrianglePath.LineTo(currentValuePoint.X, (BalloonTopMargin * _scale) + (BalloonHeight * _scale) + (BalloonTriangleHeight * _scale));
                    balloonTrianglePath.LineTo(currentValuePoint.X - BalloonTriangleWidth * _scale / 2, (BalloonTopMargin * _scale) + (BalloonHeight * _scale));
                    _canvas.DrawPath(balloonTrianglePath, _balloonPaint);

                    // Stroke width and dash are rebuilt here at scale, replacing the unscaled ones
                    // set in SetupPaints.
                    _balloonLinePaint.StrokeWidth = BalloonLineWidth * _scale;
                    _balloonLinePaint.PathEffect = SKPathEffect.CreateDash([BalloonLineDashHeight * _scale, BalloonLineDashHeight * _scale], BalloonLineDashHeight * _scale);
                    // The dashed line runs from the balloon bottom to the top of the marker
                    // circle.
                    _canvas.DrawLine(currentValuePoint.X, (BalloonTopMargin * _scale) + (BalloonHeight * _scale), currentValuePoint.X, currentValuePoint.Y - CurrentValueCircleRadius * _scale, _balloonLinePaint);

                    double currentValue = _currentHistoryDataPoint.Value ?? GraphData.SensorInfo.Ymin;
                    var unit = GraphData.SensorInfo.Unit;
                    var sensorType = GraphData.SensorType;
                    switch (sensorType)
                    {
                        case SensorType.Temperature:
                            (currentValue, unit) = GetTemperatureValueAndUnit(currentValue);
                            break;
                    }

                    var valueString = $"{currentValue} {unit}";
                    var valueBounds = GetTextBounds(valueString, _balloonValuePaint);
                    // The value is centred in the balloon, with its baseline 3/7 of the text
                    // height below the balloon's middle.
                    _canvas.DrawText(valueString, balloonStartX + BalloonWidth * _scale / 2, (BalloonHeight * _scale) / 2 + valueBounds.Height * 3 / 7 + BalloonTopMargin * _scale, _balloonValuePaint);
                }
                break;
            case GraphViewTypeEnum.Dashboard:
            default:
                switch (GraphData.DeviceType)
                {
                    case DeviceType.Waves:
                    case DeviceType.HealthBoxGo:
                    {
                        // Waves and HealthBoxGo print the current percentage right-aligned at the
                        // marker's height.
                        var text = string.Format(PercentageFormat, GraphData.CurrentValue);
                        var valueBounds = GetTextBounds(text, _timePaint);
                        _canvas.DrawText(text, _imageInfo.Width - RightMargin * _scale, currentValuePoint.Y + valueBounds.Height / 2, _currentValueTextPaint);
                        break;
                    }
                }

                bottomY = _graphBottomY - CurrentValueBottomMargin * _scale;
                break;
        }

        // If the marker lies below the line's bottom, the bottom is pulled down to the marker, so
        // the line collapses instead of running upward.
        if (bottomY < currentValuePoint.Y + EventSphereMargin * _scale)
        {
            bottomY = currentValuePoint.Y + EventSphereMargin * _scale;
        }
        // The line stops EventSphereMargin below the marker centre.
        _canvas.DrawLine(currentValuePoint.X, bottomY, currentValuePoint.X, currentValuePoint.Y + EventSphereMargin * _scale, _currentValuePaint);
    }

    /// <summary>
    /// Maps a value to a y above _graphBottomY by its distance from Ymin, with null mapping to
    /// _graphBottomY; e.g. Ymin 0, spacing 7.5, bottom 444 and value 20 give 294.
    /// </summary>
    private float CalculateHistoryValueYPosition(float? value)
    {
        var shownValue = 0f;
        if (value != null)
        {
            shownValue = (float)value - GraphData.SensorInfo.Ymin;
        }

        return _graphBottomY - _entriesYSpacing * shownValue;
    }
    #endregion

    #endregion

    /// <summary>
    /// Sets the top-of-scale value. Dashboard Waves and HealthBoxGo round the peak up to the next
    /// 25 step from 100 to 250 with strict comparisons, so a peak of exactly 100 gives 125 and 130
    /// gives 150; on history they use the larger of Ymax and the peak. Sense uses Ymax when
    /// SensorInfo is known. Other types, and those without SensorInfo, keep 100. Event headroom is
    /// added only when there are entries.
    /// </summary>
    private void SetMaxValue()
    {
        _maxValue = DefaultMaxValue;
        
        if (!GraphData.Entries.IsNullOrEmpty())
        {
            // Missing values count as 0, and the current value joins the peak, so a live reading
            // above every entry widens the scale.
            _maxEntriesValue = GraphData.Entries.Max(x => x.Value ?? 0);
            _maxEntriesValue = Math.Max(_maxEntriesValue, GraphData.CurrentValue);
            
            switch (GraphData.DeviceType)
            {
                case DeviceType.Waves:
                case DeviceType.HealthBoxGo:
                    switch (GraphType)
                    {
                        case GraphViewTypeEnum.Dashboard:
                            if (_maxEntriesValue < 100)
                            {
                                _maxValue = 100;
                            }
                            else if (_maxEntriesValue < 125)
                            {
                                _maxValue = 125;
                            }
                            else if (_maxEntriesValue < 150)
                            {
                                _maxValue = 150;
                            }
                            else if (_maxEntriesValue < 175)
                            {
                                _maxValue = 175;
                            }
                            else if (_maxEntriesValue < 200)
                            {
                                _maxValue = 200;
                            }
                            else if (_maxEntriesValue < 225)
                            {
                                _maxValue = 225;
                            }
                            else
                            {
                                _maxValue = 250;
                            }
                            break;
                        case GraphViewTypeEnum.History:
                            if (GraphData.SensorInfo != null)
                            {
                                _maxValue = Math.Max(GraphData.SensorInfo.Ymax, _maxEntriesValue);
                            }
                            break;
                    }
                    break;
                case DeviceType.Sense:
                    if (GraphData.SensorInfo != null)
                    {
                        _maxValue = GraphData.SensorInfo.Ymax;
                    }
                    break;
            }
            
            _maxValue += _valueSpaceForEvents;
        }
    }

    /// <summary>
    /// Gives horizontal tangents at both ends: the first control point lies 0.8 spacing right of
    /// the start and the second 0.8 spacing left of the end, and the end points are returned
    /// unchanged.
    /// </summary>
    private (SKPoint firstPoint, SKPoint firstControlPoint, SKPoint secondPoint, SKPoint secondControlPoint) CalculateCubicInfo(SKPoint firstPoint, SKPoint secondPoint, SKSize itemSize)
    {
        var controlOffset = new SKPoint(itemSize.Width * 0.8f, 0);
        return (firstPoint, firstPoint + controlOffset, secondPoint, secondPoint - controlOffset);
    }

    #region Touch

    /// <summary>
    /// On history, a press resets the translation and captures the finger, moves of that finger
    /// select the entry under it and repaint, and a release or cancel selects once more and frees
    /// the finger. On the dashboard, a press stores the point for the event hit test in the next
    /// paint.
    /// </summary>
    private void TouchEffect_TouchAction(object sender, TouchActionEventArgs args)
    {
        // Converts view units to canvas pixels on each axis, e.g. x 120 in a 360 unit view with a
        // 1080 px canvas becomes 360.
        var point = new SKPoint((float)(Canvas.CanvasSize.Width * (args.Location.X / Canvas.Width)), (float)(Canvas.CanvasSize.Height * (args.Location.Y / Canvas.Height)));

        switch (GraphType)
        {
            case GraphViewTypeEnum.History:
                switch (args.Type)
                {
                    case TouchActionType.Pressed:
                        _matrix = SKMatrix.CreateIdentity();

                        _touchId = args.Id;

                        _previousPoint = point;
                        _point = point;
                        break;
                    case TouchActionType.Moved:
                        if (_touchId == args.Id)
                        {
                            // Adds the step between the two previously recorded points, then
                            // shifts the new point in, so the translation trails the finger by one
                            // move.
                            _matrix.TransX += _point.X - _previousPoint.X;
                            _matrix.TransY += _point.Y - _previousPoint.Y;

                            _previousPoint = _point;
                            _point = point;
                            
                            // Runs after _point is updated, so the selection follows the latest
                            // position.
                            UpdateValue();

                            Canvas.InvalidateSurface();
                        }
                        break;
                    case TouchActionType.Released:
                    case TouchActionType.Cancelled:
                        if (_touchId == args.Id)
                        {
                            _touchId = -1;
                            // No explicit repaint here; a CurrentTime change made by UpdateValue
                            // triggers one through its changed handler.
                            UpdateValue();
                        }
                        break;
                }
                break;
            case GraphViewTypeEnum.Dashboard:
            default:
                if (args.Type == TouchActionType.Pressed)
                {
                    // Stored in canvas pixels, the same space as the icon rectangles tested in
                    // DrawEvents.
                    _point = point;
                    Canvas.InvalidateSurface();
                }
                break;
        }
    }
    
    /// <summary>
    /// Finds the entry under the finger. Positions left of the first point select the first entry,
    /// and positions at or right of the last point select the last. Any other position selects the
    /// entry whose slot, half a spacing on either side, contains the finger. Nothing is selected
    /// before a paint has drawn the history points.
    /// </summary>
    private void UpdateValue()
    {
        if (_historyGraphPoints.IsNullOrEmpty())
        {
            return;
        }

        if (_point.X < _historyGraphPoints.First().X)
        {
            _currentHistoryPointIndex = 0;
        }
        else if (_point.X >= _historyGraphPoints.Last().X)
        {
            _currentHistoryPointIndex = _historyGraphPoints.Count - 1;
        }
        else
        {
            // FindIndex returns -1 when no slot contains the finger, and the check below ignores
            // that case. E.g. with a spacing of 37.75, x 100 lies in the slot of the point at
            // 113.25 (94.5 to 132), so index 3 is chosen.
            _currentHistoryPointIndex = _historyGraphPoints.FindIndex(p => p.X - (_entriesXSpacing / 2) <= _point.X && _point.X < p.X + (_entriesXSpacing / 2));
        }

        if (_currentHistoryPointIndex >= 0 && _currentHistoryPointIndex < GraphData.Entries.Count)
        {
            // Setting CurrentTime repaints through its changed handler and, because the binding is
            // two-way, pushes the time to the binding source.
            CurrentTime = GraphData.Entries[_currentHistoryPointIndex].DateTime;

            CalculateCurrentValuePoint();
        }
    }
    /// <summary>
    /// Tests whether the last stored tap lies inside an icon rectangle. The shared matrix is reset
    /// to identity first, so the rectangle is tested as given.
    /// </summary>
    private bool CheckIfEventIsActive(SKRect eventRect)
    {
        _matrix = SKMatrix.CreateIdentity();
        return _matrix.MapRect(eventRect).Contains(_point);
    }
    #endregion

    /// <summary>
    /// Creates every paint at the current _scale. A right-aligned paint takes the given x as the
    /// text's right edge and a centred one as its middle, and the draw methods rely on that.
    /// </summary>
    private void SetupPaints()
    {
        _fanIconPaint = new SKPaint
        {
            Color = SKColors.White,
            Style = SKPaintStyle.Fill,
            IsAntialias = true,
            TextAlign = SKTextAlign.Left,
            TextSize = FanIconFontSize * _scale,
            Typeface = SkiaSharpHelper.LoadTtfFont(EmbeddedResource.Icons)
        };

        _ventilationTextPaint = new SKPaint
        {
            Color = SKColors.White,
            Style = SKPaintStyle.Fill,
            IsAntialias = true,
            TextAlign = SKTextAlign.Left,
            TextSize = VentilationTextFontSize * _scale,
            Typeface = SkiaSharpHelper.LoadTtfFont(EmbeddedResource.SemiBold)
        };

        _currentValueTextPaint = new SKPaint
        {
            Color = SKColors.White,
            Style = SKPaintStyle.Fill,
            IsAntialias = true,
            TextAlign = SKTextAlign.Right,
            TextSize = PercentageFontSize * _scale,
            Typeface = SkiaSharpHelper.LoadTtfFont(EmbeddedResource.Bold)
        };

        _timePaint = new SKPaint
        {
            Color = SKColors.White,
            Style = SKPaintStyle.Fill,
            IsAntialias = true,
            TextAlign = SKTextAlign.Right,
            TextSize = TimeFontSize * _scale,
            Typeface = SkiaSharpHelper.LoadTtfFont(EmbeddedResource.SemiBold)
        };

        _maxPercentageValuePaint = new SKPaint
        {
            Color = SKColors.White,
            Style = SKPaintStyle.Fill,
            IsAntialias = true,
            TextAlign = SKTextAlign.Right,
            TextSize = MaxPercentageFontSize * _scale,
            Typeface = SkiaSharpHelper.LoadTtfFont(EmbeddedResource.SemiBold)
        };

        _maxPercentageRectanglePaint = new SKPaint
        {
            Color = SKColors.White,
            Style = SKPaintStyle.Fill,
            IsAntialias = true
        };

        _topLinePaint = new SKPaint
        {
            Color = SKColors.White,
            Style = SKPaintStyle.Stroke,
            IsAntialias = true,
            StrokeWidth = TopLineHeight * _scale,
            StrokeCap = SKStrokeCap.Round
        };

        _bottomDotPaint = new SKPaint
        {
            Color = SKColors.White,
            IsAntialias = true
        };

        _midnightLinePaint = new SKPaint
        {
            Color = SKColors.White,
            Style = SKPaintStyle.Stroke,
            IsAntialias = true,
            StrokeWidth = MidnightLineWidth * _scale,
            StrokeCap = SKStrokeCap.Round
        };

        _chartValuesPaint = new SKPaint
        {
            Style = SKPaintStyle.Fill,
            IsAntialias = true
        };

        _currentValuePaint = new SKPaint
        {
            Color = SKColors.White,
            Style = SKPaintStyle.Stroke,
            IsAntialias = true,
            StrokeWidth = CurrentValueWidth * _scale,
            StrokeCap = SKStrokeCap.Round
        };

        _eventIconPaint = new SKPaint
        {
            Color = _eventUnselectedColor,
            Style = SKPaintStyle.Fill,
            IsAntialias = true,
            TextAlign = SKTextAlign.Center,
            TextSize = EventIconFontSize * _scale,
            Typeface = SkiaSharpHelper.LoadTtfFont(EmbeddedResource.Icons)
        };

        _eventLinePaint = new SKPaint
        {
            Color = _eventUnselectedColor,
            Style = SKPaintStyle.Stroke,
            StrokeWidth = EventLineWidth * _scale,
            IsAntialias = true
        };

        _eventSelectedPaint = new SKPaint()
        {
            Style = SKPaintStyle.Fill,
            Color = SKColors.White,
            IsAntialias = true
        };

        _eventTextPaint = new SKPaint
        {
            Style = SKPaintStyle.Fill,
            IsAntialias = true,
            TextAlign = SKTextAlign.Left,
            TextSize = EventTextFontSize * _scale,
            Typeface = SkiaSharpHelper.LoadTtfFont(EmbeddedResource.SemiBold)
        };

        _eventTimePaint = new SKPaint
        {
            Color = SKColors.White,
            Style = SKPaintStyle.Fill,
            IsAntialias = true,
            TextAlign = SKTextAlign.Center,
            TextSize = TimeFontSize * _scale,
            Typeface = SkiaSharpHelper.LoadTtfFont(EmbeddedResource.SemiBold)
        };

        _chartValuesLinePaint = new SKPaint
        {
            Color = _historyEntriesLineColor,
            Style = SKPaintStyle.Stroke,
            IsAntialias = true,
            StrokeWidth = HistoryValuesLineWidth * _scale
        };

        // A dash of one stroke width followed by a StepDotSpacing gap draws the separators as
        // dotted lines.
        _stepLinePaint = new SKPaint
        {
            Color = SenseColors.GraphStepsDotsGreyColor.ToSKColor(),
            Style = SKPaintStyle.Stroke,
            StrokeWidth = StepLineStrokeWidth * _scale,
            PathEffect = SKPathEffect.CreateDash([StepLineStrokeWidth * _scale, StepDotSpacing * _scale], 0)
        };

        _stepRectPaint = new SKPaint
        {
            Color = SKColors.White,
            Style = SKPaintStyle.Fill,
            StrokeWidth = StepColorRectWidth * _scale
        };

        _historyGraphFanIconPaint = new SKPaint
        {
            Color = _historyGraphTitleColor,
            Style = SKPaintStyle.Fill,
            IsAntialias = true,
            TextAlign = SKTextAlign.Left,
            TextSize = HistoryGraphFanIconFontSize * _scale,
            Typeface = SkiaSharpHelper.LoadTtfFont(EmbeddedResource.Icons)
        };

        _historyGraphTitlePaint = new SKPaint
        {
            Color = _historyGraphTitleColor,
            Style = SKPaintStyle.Fill,
            IsAntialias = true,
            TextAlign = SKTextAlign.Left,
            TextSize = HistoryGraphTitleFontSize * _scale,
            Typeface = SkiaSharpHelper.LoadTtfFont(EmbeddedResource.Bold)
        };

        _historyGraphDescriptionPaint = new SKPaint
        {
            Color = _historyGraphDescriptionColor,
            Style = SKPaintStyle.Fill,
            IsAntialias = true,
            TextAlign = SKTextAlign.Left,
            TextSize = HistoryGraphDescriptionFontSize * _scale,
            Typeface = SkiaSharpHelper.LoadTtfFont(EmbeddedResource.Regular)
        };

        _historyGraphStepTitlePaint = new SKPaint
        {
            Color = _historyGraphTitleColor,
            Style = SKPaintStyle.Fill,
            IsAntialias = true,
            TextAlign = SKTextAlign.Right,
            TextSize = HistoryGraphTitleFontSize * _scale,
            Typeface = SkiaSharpHelper.LoadTtfFont(EmbeddedResource.SemiBold)
        };

        _historyGraphValuePaint = new SKPaint
        {
            Color = _historyGraphTitleColor,
            Style = SKPaintStyle.Fill,
            IsAntialias = true,
            TextAlign = SKTextAlign.Right,
            TextSize = HistoryGraphValueFontSize * _scale,
            Typeface = SkiaSharpHelper.LoadTtfFont(EmbeddedResource.Regular)
        };

        _balloonPaint = new SKPaint
        {
            Color = _historyGraphTitleColor,
            Style = SKPaintStyle.Fill,
            IsAntialias = true
        };

        _balloonValuePaint = new SKPaint
        {
            Color = SKColors.White,
            Style = SKPaintStyle.Fill,
            IsAntialias = true,
            TextAlign = SKTextAlign.Center,
            TextSize = BalloonValueFontSize * _scale,
            Typeface = SkiaSharpHelper.LoadTtfFont(EmbeddedResource.SemiBold)
        };

        // Stroke width and dash here are unscaled; DrawCurrentValue replaces them with scaled ones
        // before the balloon line is drawn.
        _balloonLinePaint = new SKPaint
        {
            Color = _historyGraphTitleColor,
            Style = SKPaintStyle.Stroke,
            IsAntialias = true,
            StrokeWidth = BalloonLineWidth,
            PathEffect = SKPathEffect.CreateDash([BalloonLineDashHeight, BalloonLineDashHeight], BalloonLineDashHeight)
        };
    }

    /// <summary>
    /// Measures texts with the current paints; GetTextBounds returns an empty rectangle for a null
    /// paint or empty text, so an unnamed graph measures as zero width.
    /// </summary>
    private void MeasureTextsBounds()
    {
        _fanIconBounds = GetTextBounds(DashboardHelper.GetSensorTypeIcon(GraphData.SensorType), _fanIconPaint);
        _graphTitleBounds = GetTextBounds(GraphData.Name, _ventilationTextPaint);
        _timeBounds = GetTextBounds(_txt24H, _timePaint);
        _historyGraphFanIconBounds = GetTextBounds(DashboardHelper.GetSensorTypeIcon(GraphData.SensorType), _historyGraphFanIconPaint);
    }

    private SKRect GetTextBounds(string text, SKPaint paint)
    {
        if (string.IsNullOrEmpty(text) || paint == null)
        {
            return SKRect.Empty;
        };

        var bounds = SKRect.Empty;
        // MeasureText fills bounds relative to the baseline, so Top is negative; callers use only
        // Width and Height.
        paint.MeasureText(text, ref bounds);
        return bounds;
    }

    #region Collision Detection

    /// <summary>
    /// Moves an event icon up until its circle clears every segment edge and every placed icon; the
    /// circle is centred sphereOffset above the given y with radius (EventSphereRadius +
    /// EventSphereMargin) * _scale. It steps up by EventSphereMargin and recurses until clear,
    /// stopping at maxTopYPosition, and returns -1 when the icon's top would come within 0.75 *
    /// _scale of the top line.
    /// </summary>
    private float CalculateEventTopYPosition(List<SKPath> segments, float xPosition, float currentTopYPosition,
        float sphereOffset, float maxTopYPosition, SKRect eventIconTextBounds)
    {
        var foundIntersection = false;
        foreach (var segment in segments)
        {
            for (var i = 0; i < segment.PointCount - 1; i++)
            {
                // The Points of a cubic path include its control points, so the circle is tested
                // against the straight edges of the control polygon.
                if (CheckIfLineIntersectsWithEventSphere(segment.Points[i], segment.Points[i + 1],
                        new SKPoint(xPosition, currentTopYPosition - sphereOffset), (EventSphereRadius + EventSphereMargin) * _scale))
                {
                    currentTopYPosition -= EventSphereMargin;
                    foundIntersection = true;

                    // Event is at top max value is reached so stop trying to go higher
                    if (currentTopYPosition < maxTopYPosition)
                    {
                        // Clamped at the limit, the search stops and the top-line test below
                        // decides.
                        currentTopYPosition = maxTopYPosition;
                        foundIntersection = false;
                    }

                    break;
                }
            }

            if (foundIntersection)
            {
                break;
            }
        }
        
        var intersectsWithEvent = false;
        if (!foundIntersection)
        {
            foreach (var (point, entry) in _eventSpheresPointsWithEntries)
            {
                // Placed icons use the larger radius and the candidate the plain one; both centres
                // are offset the same way from the baseline.
                if (CheckIfEventSphereIntersectsWithEventSphere(
                        new SKPoint(point.X, point.Y - eventIconTextBounds.Height / 2 + 1 * _scale),
                        new SKPoint(xPosition, currentTopYPosition - sphereOffset),
                        (EventSphereRadius + EventSphereMargin) * _scale,
                        EventSphereRadius * _scale))
                {
                    currentTopYPosition -= EventSphereMargin;
                    foundIntersection = true;
                    intersectsWithEvent = true;
                    
                    // Event is at top max value is reached so stop trying to go higher
                    if (currentTopYPosition < maxTopYPosition)
                    {
                        currentTopYPosition = maxTopYPosition;
                        foundIntersection = false;
                    }

                    break;
                }
            }
        }

        // Too close when the icon top, less 2 * _scale, lies no more than 0.75 * _scale below the
        // top line; the caller then adds headroom.
        var tooCloseToMax = (currentTopYPosition - eventIconTextBounds.Height - 2 * _scale) <= _topLineMidY + 0.75f * _scale;
        if (intersectsWithEvent && tooCloseToMax || tooCloseToMax)
        {
            return -1f;
        }

        // Each recursion starts from the raised y and stops once a pass finds no hit.
        if (foundIntersection)
        {
            currentTopYPosition = CalculateEventTopYPosition(segments, xPosition, currentTopYPosition, sphereOffset, maxTopYPosition, eventIconTextBounds);
        }

        return currentTopYPosition;
    }

    /// <summary>
    /// Solves |p1 + t(p2 - p1) - c|^2 = r^2 for t, and a hit needs a root strictly between 0 and 1.
    /// Tangency and a zero-length edge both give a zero discriminant, and an edge lying wholly
    /// inside the circle has roots outside that range, so all three count as no hit.
    /// </summary>
    private bool CheckIfLineIntersectsWithEventSphere(SKPoint p1, SKPoint p2, SKPoint circleCenter, float r)
    {
        var q1 = p1.X - circleCenter.X;
        var q2 = p1.Y - circleCenter.Y;

        var o1 = p2.X - circleCenter.X;
        var o2 = p2.Y - circleCenter.Y;

        var a = (o1 - q1) * (o1 - q1) + (o2 - q2) * (o2 - q2);
        var b = 2 * (q1 * (o1 - q1) + q2 * (o2 - q2));
        var c = q1 * q1 + q2 * q2 - r * r;
        var num = b * b - 4 * a * c;

        if (num <= 0)
        {
            return false;
        }

        var num2 = Math.Sqrt(num);
        var num3 = (-b + num2) / (2 * a);
        var num4 = (-b - num2) / (2 * a);

        return (num3 > 0 && num3 < 1) || (num4 > 0 && num4 < 1);
    }

    private bool CheckIfEventSphereIntersectsWithEventSphere(SKPoint circleCenter1, SKPoint circleCenter2, float r1, float r2)
    {
        // Circles overlap when the distance between centres is below the sum of the radii;
        // touching circles do not count.
        return Math.Pow(circleCenter1.X - circleCenter2.X, 2) + Math.Pow(circleCenter1.Y - circleCenter2.Y, 2) < Math.Pow(r1 + r2, 2);
    }
    #endregion

    #region History

    /// <summary>
    /// Maps a step colour type to a colour; Unknown, null and any other value give dark grey.
    /// </summary>
    private SKColor GetStepColor(SensorColorType? color)
    {
        return color switch
        {
            SensorColorType.Normal => SenseColors.BlueForeground.ToSKColor(),
            SensorColorType.Medium => Colors.Orange.ToSKColor(),
            SensorColorType.High => SenseColors.ErrorTextRed.ToSKColor(),
            _ => SenseColors.TextDarkGrey.ToSKColor(),
        };
    }

    /// <summary>
    /// Returns the first step whose bounds contain the value, with both ends inclusive; a missing
    /// lower bound means no lower limit and a missing upper bound no upper limit. A step with
    /// neither bound never matches, and a value on a shared boundary, e.g. 10 with steps up to 10
    /// and from 10, picks the earlier step.
    /// </summary>
    private SensorInfoStep GetSensorInfoStep(float value)
    {
        if (GraphData.SensorInfo?.SensorInfoSteps != null)
        {
            foreach (var step in GraphData.SensorInfo.SensorInfoSteps)
            {
                if ((step.LowerMargin == null && step.UpperMargin != null && value <= step.UpperMargin)
                    || (step.LowerMargin != null && value >= step.LowerMargin && step.UpperMargin != null && value <= step.UpperMargin)
                    || (step.LowerMargin != null && value >= step.LowerMargin && step.UpperMargin == null))
                {
                    return step;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Treats the value as Celsius, casts it to the preferred temperature unit and rounds it to one
    /// decimal, returning the unit text to print.
    /// </summary>
    private (double temperature, string unit) GetTemperatureValueAndUnit(double value)
    {
        var unit = _unitsManager.GetPreferredUnitTypeTemperature();
        var customUnit = unit.Cast((Logic.Models.Units.Temperature.Celsius)Convert.ToDouble(value, CultureInfo.InvariantCulture)) as CustomUnit;
        return (Math.Round(customUnit.Value, 1), customUnit.Unit);
    }

    #endregion
}
