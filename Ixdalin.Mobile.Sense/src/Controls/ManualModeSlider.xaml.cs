/*
 * Draws a vertical percentage slider from 10 to 200 on a SkiaSharp canvas, with a touch handler
 * that changes the bound Value by dragging. Each paint compares the canvas size with the cached
 * _imageInfo. When the size differs, SetupValues rebuilds the geometry, then SetupPaints rebuilds
 * the paints, then MeasureTextsBounds measures the labels, in that order. Each paint then draws,
 * over the track, the dashed CurrentValue marker with its boost and relax labels, tick marks with
 * fan icons and percentages, the filled bar, the grip lines and a balloon showing Value. Touches
 * are converted to canvas pixels, and UpdateValue maps them back through the inverse of GetValueY.
 * Every bindable property change repaints the canvas.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Prism.Ioc;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sense.Effects;
using Ixdalin.Mobile.Sense.Helpers;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using PaintEventArgs = SkiaSharp.Views.Maui.SKPaintSurfaceEventArgs;
using SenseColors = Ixdalin.Mobile.Sense.Constants.SenseColors;
using Fonts = Ixdalin.Mobile.Sense.Utils.Fonts.EmbeddedResource;

namespace Ixdalin.Mobile.Sense.Controls;

public partial class ManualModeSlider : ContentView
{
    /// <summary>
    /// Resolved once in the constructor and used only there to translate the three label texts.
    /// </summary>
    private readonly II18nManager _i18NManager;
    
    /// <summary>
    /// Shared by the tick labels and the balloon, so 50 becomes "50%".
    /// </summary>
    private const string PercentageFormat = "{0}%";
    
    /// <summary>
    /// Glyphs drawn as text with the Icons typeface, so their size follows the paint's TextSize.
    /// </summary>
    private const string FanIcon = "\uE94B";
    private const string RelaxIcon = "\uE94D";
    private const string BoostIcon = "\uE94F";
    
    /// <summary>
    /// Slider range in percent. MinValue is also the tick interval in the paint loop, so changing
    /// it changes both the range and the tick count.
    /// </summary>
    private const int MinValue = 10;
    private const int MaxValue = 200;
    private const int DefaultCurrentValue = 100;
    
    /// <summary>
    /// In canvas pixels and not multiplied by _scale. It is kept free above and below the track on
    /// every screen density.
    /// </summary>
    private const int CanvasPadding = 100;
    
    /// <summary>
    /// Created in SetupPaints on the first paint. They stay null until then, so no drawing code may
    /// run before Canvas_PaintSurface has called SetupValues.
    /// </summary>
    private SKPaint _trackBackgroundPaint = null!;
    private SKPaint _trackBackgroundShadowPaint = null!;
    private SKPaint _valuePaint = null!;
    private SKPaint _dragLinePaint = null!;
    private SKPaint _sideLinePaint = null!;
    private SKPaint _currentTextPaint = null!;
    private SKPaint _boostTextPaint = null!;
    private SKPaint _relaxTextPaint = null!;
    private SKPaint _currentValueLinePaint = null!;
    private SKPaint _fanIconPaint = null!;
    private SKPaint _percentagePaint = null!;
    private SKPaint _boostIconPaint = null!;
    private SKPaint _relaxIconPaint = null!;
    private SKPaint _balloonPaint = null!;
    private SKPaint _balloonTextPaint = null!;
    
    /// <summary>
    /// Starting colours for the paints. The colours that depend on the state (SliderColor, tick
    /// shades, boost and relax) are overwritten on every paint.
    /// </summary>
    private SKColor _trackBackgroundColor = SenseColors.ArcValueTrackBackground.ToSKColor();
    private SKColor _trackBackgroundShadowColor = SenseColors.ArcValueTrackBackgroundShadow.ToSKColor();
    private SKColor _valueColor = SenseColors.BlueForeground.ToSKColor();
    private SKColor _dragLineColor = SKColors.White;
    private SKColor _sideLineColor = SenseColors.DividerForeground.ToSKColor();
    private SKColor _currentValueLineColor = SenseColors.GradientGreyBottom.ToSKColor();
    private SKColor _percentageColor = SenseColors.TextLightGrey.ToSKColor();
    private SKColor _percentageDarkColor = SenseColors.TextDarkGrey.ToSKColor();
    private SKColor _balloonTextColor = SKColors.White;
    
    /// <summary>
    /// _scale is canvas pixels per view unit. _valueY is the handle's y from the last paint and is
    /// read by the touch hit test. _midX is the track's x.
    /// </summary>
    private float _scale;
    private float _valueY;
    private float _midX;
    
    /// <summary>
    /// Pixel geometry that SetupValues derives from the canvas width whenever the size changes.
    /// </summary>
    private float _dragCircleRadius;
    private float _dragLineStrokeWidth;
    private float _dragLineSpacing;
    private float _dragLineXStart;
    private float _dragLineYOffset;
    private float _trackBackgroundStrokeHalfWidth;
    private float _trackBackgroundStrokeWidth;
    private float _dragLineWidth;
    private float _sideLineWidth;
    
    /// <summary>
    /// Fractions of the canvas pixel width. On a 730-pixel-wide canvas they give a 60 px track
    /// stroke, a 42 px value stroke, 66 px side ticks, 24 px grip lines, a 4 px grip stroke and 3
    /// px grip spacing.
    /// </summary>
    private const float TrackBackgroundStrokeWidthAspectRatio = 0.08219178f;
    private const float ValueStrokeWidthAspectRatio = 0.05753425f;
    private const float SideLineWidthAspectRatio = 0.09041096f;
    private const float DragLineWidthAspectRatio = 0.03287671f;
    private const float DragLineStrokeWidthAspectRatio = 0.00547945f;
    private const float DragLineSpacingAspectRatio = 0.00410959f;
    private const float SideLineStrokeWidth = 1f;
    private const float CurrentValueLineStrokeWidth = 2f;
    /// <summary>
    /// Sizes in view units, multiplied by _scale when the paints are built.
    /// </summary>
    private const int CurrentTextFontSize = 12;
    private const int BoostTextFontSize = 14;
    private const int BoostIconFontSize = 21;
    private const int PercentageFontSize = 14;
    private const int FanIconBottomFontSize = 12;
    private const int FanIconFontSizeStep = 3;
    private const int BalloonTextFontSize = 12;
    
    /// <summary>
    /// Layout offsets in view units, all multiplied by _scale at draw time.
    /// </summary>
    private const int FanIconRightMargin = 66;
    private const int PercentageLeftMargin = 16;
    private const int BoostIconMargin = 16;
    private const int BoostTextMargin = 14;
    private const int RelaxIconMargin = 12;
    private const int BalloonRightMargin = 28;
    private const int BalloonWidth = 44;
    private const int BalloonHeight = 24;
    private const int BalloonCornerRadius = 3;
    private const int BalloonTriangleWidth = 4;
    private const int BalloonTriangleHeight = 8;
    
    /// <summary>
    /// Translated once in the constructor and measured in MeasureTextsBounds.
    /// </summary>
    public string _txtManualModeBoost;
    public string _txtManualModeRelax;
    public string _txtManualModeCurrent;
    
    /// <summary>
    /// _point is the latest touch in canvas pixels. _previousPoint and _matrix track the drag delta
    /// between Moved events. _imageInfo caches the canvas size last used for setup, and it starts
    /// as 0x0 so the first paint always runs setup.
    /// </summary>
    private SKPoint _previousPoint;
    private SKPoint _point;
    private SKMatrix _matrix;
    private SKImageInfo _imageInfo;
    private SKRect _currentTextBounds;
    private SKRect _boostTextBounds;
    private SKRect _relaxTextBounds;
    private SKRect _boostIconBounds;
    private SKRect _relaxIconBounds;
    /// <summary>
    /// Id of the touch that grabbed the handle. -1 means no drag is active, so Moved events are
    /// ignored.
    /// </summary>
    private long _touchId = -1;
    
    #region Bindable Properties
    
    /// <summary>
    /// Two-way value in percent. UpdateValue only assigns results between 10 and 200 that have been
    /// rounded to Step.
    /// </summary>
    public static readonly BindableProperty ValueProperty =
        BindableProperty.Create(
            propertyName: nameof(Value),
            returnType: typeof(int),
            declaringType: typeof(ManualModeSlider),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: ValuePropertyChanged);
    
    /// <summary>
    /// Reference level shown by the dashed line. It defaults to 100 and decides which of the boost
    /// and relax labels is highlighted.
    /// </summary>
    public static readonly BindableProperty CurrentValueProperty =
        BindableProperty.Create(
            propertyName: nameof(CurrentValue),
            returnType: typeof(int),
            declaringType: typeof(ManualModeSlider),
            defaultValue: DefaultCurrentValue,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: CurrentValuePropertyChanged);
    
    /// <summary>
    /// Rounding granularity for touch input. It has no default, so it must be set to a positive
    /// number for UpdateValue to produce an in-range value.
    /// </summary>
    public static readonly BindableProperty StepProperty =
        BindableProperty.Create(
            propertyName: nameof(Step),
            returnType: typeof(int),
            declaringType: typeof(ManualModeSlider),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: StepPropertyChanged);
    
    /// <summary>
    /// Colour of the value bar, the balloon and the highlighted boost or relax label. It is read on
    /// each paint, so a change needs only a repaint.
    /// </summary>
    public static readonly BindableProperty SliderColorProperty =
        BindableProperty.Create(
            propertyName: nameof(SliderColor),
            returnType: typeof(Color),
            declaringType: typeof(ManualModeSlider),
            defaultValue: SenseColors.BlueForeground,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: SliderColorPropertyChanged);
    
    public int Value
    {
        get => (int)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }
    
    public int CurrentValue
    {
        get => (int)GetValue(CurrentValueProperty);
        set => SetValue(CurrentValueProperty, value);
    }
    
    public int Step
    {
        get => (int)GetValue(StepProperty);
        set => SetValue(StepProperty, value);
    }
    
    public Color SliderColor
    {
        get => (Color)GetValue(SliderColorProperty);
        set => SetValue(SliderColorProperty, value);
    }
    
    /// <summary>
    /// Each change callback just invalidates the canvas. All state derived from properties is
    /// recomputed in Canvas_PaintSurface.
    /// </summary>
    private static void ValuePropertyChanged(
        BindableObject bindableObject,
        object oldValue,
        object newValue)
    {
        if (bindableObject is ManualModeSlider manualModeSlider)
            manualModeSlider.Canvas.InvalidateSurface();
    }
    
    private static void CurrentValuePropertyChanged(
        BindableObject bindableObject,
        object oldValue,
        object newValue)
    {
        if (bindableObject is ManualModeSlider manualModeSlider)
        {
            manualModeSlider.Canvas.InvalidateSurface();
            manualModeSlider.Canvas.InvalidateSurface();
        }
    }
    
    private static void StepPropertyChanged(
        BindableObject bindableObject,
        object oldValue,
        object newValue)
    {
        if (bindableObject is ManualModeSlider manualModeSlider)
            manualModeSlider.Canvas.InvalidateSurface();
    }
    
    private static void SliderColorPropertyChanged(
        BindableObject bindableObject,
        object oldValue,
        object newValue)
    {
        if (bindableObject is ManualModeSlider manualModeSlider)
            manualModeSlider.Canvas.InvalidateSurface();
    }
    
    #endregion
    
    /// <summary>
    /// Needs the container to be initialised before the control is created. The labels are
    /// translated once, so later language changes are not picked up.
    /// </summary>
    public ManualModeSlider()
    {
        InitializeComponent();
        _i18NManager = ContainerLocator.Container.Resolve<II18nManager>();
        _txtManualModeBoost = _i18NManager.Translate("manual_mode_boost");
        _txtManualModeRelax = _i18NManager.Translate("manual_mode_relax");
        _txtManualModeCurrent = _i18NManager.Translate("manual_mode_current");
    }
    
    /// <summary>
    /// Redraws the whole control on each invalidation. Positions come from GetValueY, so the tick
    /// marks, the marker and the handle share one value-to-pixel mapping.
    /// </summary>
    private void Canvas_PaintSurface(object sender, PaintEventArgs e)
    {
        // Setup runs again only when the pixel size changes, because it allocates paints and loads
        // fonts.
        if (e.Info.Width != _imageInfo.Width ||
            e.Info.Height != _imageInfo.Height)
        {
            _imageInfo = e.Info;
            SetupValues(_imageInfo);
        }
        
        var canvas = e.Surface.Canvas;
        // The canvas is cleared because every element is redrawn each time.
        canvas.Clear(SKColors.Transparent);
        
        // When Value is below CurrentValue the relax row takes SliderColor, and when it is above
        // the boost row does. When they are equal, both rows stay grey.
        var isBoost = Value < CurrentValue;
        var boostColor = Value > CurrentValue ? SliderColor.ToSKColor() : _currentValueLineColor;
        _boostIconPaint.Color = boostColor;
        _boostTextPaint.Color = boostColor;
        
        var relaxColor = isBoost ? SliderColor.ToSKColor() : _currentValueLineColor;
        _relaxIconPaint.Color = relaxColor;
        _relaxTextPaint.Color = relaxColor;
        
        _valuePaint.Color = SliderColor.ToSKColor();
        
        _balloonPaint.Color = SliderColor.ToSKColor();
        
        // Example with height 1000 and width 730, so the track stroke is 60 and trackLength is
        // 740. A CurrentValue of 100 gives y = 110/190 × 740 + 130 ≈ 558.4.
        var currentValueY = GetValueY(CurrentValue);
        // This is the right-aligned x for both label texts. It ends left of the icons' right edge
        // by the icon width plus twice the relax margin.
        var boostIconX = e.Info.Width - _boostIconBounds.Width - RelaxIconMargin * 2 * _scale;
        
        // The baseline is pushed down by half the text height, so the text is centred on the
        // marker line.
        canvas.DrawText(_txtManualModeCurrent, BoostTextFontSize * _scale, currentValueY + _currentTextBounds.Height / 2,
            _currentTextPaint);
        
        // The dashed line starts after the "current" label plus a gap and runs to the right edge.
        canvas.DrawLine(_currentTextBounds.Left + _currentTextBounds.Width + BoostIconMargin * 2 * _scale,
            currentValueY, e.Info.Width, currentValueY, _currentValueLinePaint);
        
        // The relax icon is right-aligned just inside the right edge and placed below the marker.
        // Its baseline sits one margin plus the icon height under the line.
        canvas.DrawText(RelaxIcon, e.Info.Width - RelaxIconMargin * _scale, currentValueY + RelaxIconMargin * _scale +
            _relaxIconBounds.Height, _relaxIconPaint);
        
        // The label is right-aligned at boostIconX. Its baseline is averaged with the icon height,
        // so text and icon are centred on each other.
        canvas.DrawText(_txtManualModeRelax, boostIconX,
            currentValueY + RelaxIconMargin * _scale + (_relaxIconBounds.Height + _relaxTextBounds.Height) / 2,
            _relaxTextPaint);
        
        // The boost icon mirrors the relax icon above the marker, with its baseline one margin
        // over the line.
        canvas.DrawText(BoostIcon, e.Info.Width - RelaxIconMargin * _scale, currentValueY - BoostIconMargin * _scale,
            _boostIconPaint);
        
        canvas.DrawText(_txtManualModeBoost, boostIconX,
            currentValueY - BoostTextMargin * _scale - (_boostIconBounds.Height - _boostTextBounds.Height) / 2,
            _boostTextPaint);
        
        // The font size is reset on every paint because the loop below grows it for each labelled
        // tick.
        _fanIconPaint.TextSize = FanIconBottomFontSize * _scale;
        
        // Runs 20 times (10, 20 … 200) and draws a short tick to the right of _midX at each step.
        for (var i = MinValue; i <= MaxValue; i += MinValue)
        {
            var lineY = GetValueY(i);
            canvas.DrawLine(_midX, lineY, _midX + _sideLineWidth, lineY, _sideLinePaint);
            
            // Only 10, 50, 100, 150 and 200 get an icon and percentage label, so five labels in
            // all.
            if (i % (MinValue * 5) == 0 || i == MinValue)
            {
                // Labels at or below Value use the dark shade and SemiBold, and labels above use
                // the light shade and Regular. For example, with Value 120 the 10, 50 and 100
                // labels are dark.
                var isPercentageBelowValue = i <= Value;
                var percentageColor = isPercentageBelowValue ? _percentageDarkColor : _percentageColor;
                
                _fanIconPaint.Color = percentageColor;
                _percentagePaint.Color = percentageColor;
                
                // The typeface is loaded again for every labelled tick on every paint.
                _percentagePaint.Typeface = SkiaSharpHelper.LoadTtfFont(isPercentageBelowValue
                    ? Fonts.SemiBold
                    : Fonts.Regular);
                
                var percentageText = string.Format(PercentageFormat, i);
                
                var iconBounds = GetTextBounds(FanIcon, _fanIconPaint);
                var percentageBounds = GetTextBounds(percentageText, _percentagePaint);
                
                // The icon is right-aligned a fixed margin left of the track's outer edge. The
                // percentage text starts 16 units further right, so it sits between the icon and
                // the track.
                canvas.DrawText(FanIcon, _midX - _trackBackgroundStrokeHalfWidth - FanIconRightMargin * _scale,
                    lineY + iconBounds.Height / 2, _fanIconPaint);
                
                canvas.DrawText(string.Format(PercentageFormat, i),
                    _midX - _trackBackgroundStrokeHalfWidth - (FanIconRightMargin - PercentageLeftMargin) * _scale,
                    lineY + percentageBounds.Height / 2, _percentagePaint);
                
                // Each labelled tick is drawn 3 units larger than the one below it, giving 12, 15,
                // 18, 21 and 24 units from bottom to top.
                _fanIconPaint.TextSize += FanIconFontSizeStep * _scale;
            }
        }
        
        // The same rounded stroke is drawn white, then in the shadow colour over it, and then as a
        // narrower blurred stroke. Each pass lands on top of the previous one.
        _trackBackgroundPaint.Color = SKColors.White;
        canvas.DrawLine(_midX, 0 + _trackBackgroundStrokeHalfWidth + CanvasPadding, _midX,
            _imageInfo.Height - _trackBackgroundStrokeHalfWidth - CanvasPadding, _trackBackgroundPaint);
        
        _trackBackgroundPaint.Color = _trackBackgroundShadowColor;
        canvas.DrawLine(_midX, 0 + _trackBackgroundStrokeHalfWidth + CanvasPadding, _midX,
            _imageInfo.Height - _trackBackgroundStrokeHalfWidth - CanvasPadding, _trackBackgroundPaint);
        
        canvas.DrawLine(_midX, 0 + _trackBackgroundStrokeHalfWidth + CanvasPadding, _midX,
            _imageInfo.Height - _trackBackgroundStrokeHalfWidth - CanvasPadding, _trackBackgroundShadowPaint);
        
        // _valueY is stored here, so the next Pressed hit test uses the handle position from this
        // paint.
        _valueY = GetValueY(Value);
        // The filled bar runs from the track's bottom end up to the handle, so a higher Value
        // gives a longer bar.
        canvas.DrawLine(_midX, _imageInfo.Height - _trackBackgroundStrokeHalfWidth - CanvasPadding, _midX, _valueY,
            _valuePaint);
        
        // Three grip lines are centred on _midX: one on the value line, and one above and one
        // below it, each spaced by the stroke width plus the spacing.
        canvas.DrawLine(_dragLineXStart, _valueY, _dragLineXStart + _dragLineWidth, _valueY, _dragLinePaint);
        
        canvas.DrawLine(_dragLineXStart, _valueY - _dragLineYOffset, _dragLineXStart + _dragLineWidth,
            _valueY - _dragLineYOffset, _dragLinePaint);
        
        canvas.DrawLine(_dragLineXStart, _valueY + _dragLineYOffset, _dragLineXStart + _dragLineWidth,
            _valueY + _dragLineYOffset, _dragLinePaint);
        
        // The balloon sits to the right of the track, vertically centred on the handle.
        var balloonLeft = _midX + _trackBackgroundStrokeHalfWidth + BalloonRightMargin * _scale;
        
        canvas.DrawRoundRect(balloonLeft, _valueY - BalloonHeight * _scale / 2, BalloonWidth * _scale,
            BalloonHeight * _scale, BalloonCornerRadius * _scale, BalloonCornerRadius * _scale, _balloonPaint);
        
        // The triangle on the balloon's left edge points at the track, with its tip 4 units left
        // of the rectangle.
        var balloonPath = new SKPath();
        balloonPath.MoveTo(balloonLeft, _valueY - BalloonTriangleHeight * _scale / 2);
        balloonPath.LineTo(balloonLeft - BalloonTriangleWidth * _scale, _valueY);
        balloonPath.LineTo(balloonLeft, _valueY + BalloonTriangleHeight * _scale / 2);
        balloonPath.LineTo(balloonLeft, _valueY - BalloonTriangleHeight * _scale / 2);
        
        canvas.DrawPath(balloonPath, _balloonPaint);
        
        var valueText = string.Format(PercentageFormat, Value);
        var valueTextBounds = GetTextBounds(valueText, _balloonTextPaint);
        
        // With centre alignment, x is the middle of the balloon. Half the text height is added to
        // the baseline to centre the text vertically.
        canvas.DrawText(valueText, balloonLeft + BalloonWidth * _scale / 2, _valueY + valueTextBounds.Height / 2,
            _balloonTextPaint);
        
        // This is applied after all drawing, with the drag translation accumulated in
        // TouchEffect_TouchAction.
        canvas.SetMatrix(_matrix);
    }
    
    private void TouchEffect_TouchAction(object sender, TouchActionEventArgs args)
    {
        // Scales the touch from view units to canvas pixels. On a canvas 300 units and 900 px
        // wide, x = 100 becomes 300.
        _point = new SKPoint((float)(Canvas.CanvasSize.Width * args.Location.X / Canvas.Width),
            (float)(Canvas.CanvasSize.Height * args.Location.Y / Canvas.Height));
        
        switch (args.Type)
        {
            case TouchActionType.Pressed:
                _matrix = SKMatrix.CreateIdentity();
                
                // The hit band is the full canvas width and twice _dragCircleRadius tall around
                // the last painted handle. A press anywhere in that horizontal strip starts a
                // drag.
                var dragCircleBounds = new SKRect(0, _valueY - _dragCircleRadius, _imageInfo.Width,
                    _valueY + _dragCircleRadius);
                
                dragCircleBounds = _matrix.MapRect(dragCircleBounds);
                
                // A press outside the band leaves _touchId at -1, so the Moved and Released events
                // for that touch do nothing.
                if (dragCircleBounds.Contains(_point))
                {
                    _touchId = args.Id;
                    _previousPoint = _point;
                    // Assigning Value triggers a repaint through ValuePropertyChanged whenever the
                    // value actually changes.
                    UpdateValue();
                }
                break;
            // Only the captured touch moves the handle. Value follows the absolute finger y, not
            // the delta.
            case TouchActionType.Moved:
                if (_touchId == args.Id)
                {
                    var dx = _point.X - _previousPoint.X;
                    var dy = _point.Y - _previousPoint.Y;
                    
                    _matrix.TransX += dx;
                    _matrix.TransY += dy;
                    _previousPoint = _point;
                    UpdateValue();
                    Canvas.InvalidateSurface();
                }
                break;
            // Released and Cancelled both apply the final position, and then release the capture
            // for any touch id.
            case TouchActionType.Released: case TouchActionType.Cancelled:
                if (_touchId == args.Id)
                {
                    UpdateValue();
                }
                _touchId = -1;
                break;
        }
    }
    
    /// <summary>
    /// Maps a percentage to a canvas y, with 200 at the top and 10 at the bottom of the track. The
    /// track is inset by CanvasPadding and half the stroke so the round caps fit. In the example
    /// setup (height 1000, stroke 60, trackLength 740), 200 gives 130, 10 gives 870 and 105 gives
    /// 500.
    /// </summary>
    private float GetValueY(int value)
    {
        // This fraction is 0 at MaxValue and 1 at MinValue. Values outside the range give points
        // beyond the track ends.
        var valueY = ((float)(MaxValue - value) / (MaxValue - MinValue));
        var trackLength = _imageInfo.Height - _trackBackgroundStrokeWidth - CanvasPadding * 2;
        
        var yPos = valueY * trackLength + _trackBackgroundStrokeHalfWidth + CanvasPadding;
        
        return yPos;
    }
    
    /// <summary>
    /// Inverts GetValueY for the current touch point, then snaps the result to Step.
    /// </summary>
    private void UpdateValue()
    {
        var y = _point.Y - _trackBackgroundStrokeHalfWidth - CanvasPadding;
        var trackLength = _imageInfo.Height - _trackBackgroundStrokeWidth - CanvasPadding * 2;
        
        // The int cast truncates toward zero. In the example setup, y = 500 gives 370 / 740 × 190
        // = 95, so the value is 200 − 95 = 105.
        var value = MaxValue - (int)(y / trackLength * (MaxValue - MinValue));
        
        // Math.Round uses banker's rounding here. With Step 10, 105 becomes 10.5, which rounds to
        // 10, so the value is 100, while 115 becomes 120.
        value = (int)(Math.Round((float)value / Step) * Step);
        
        // Touches above or below the track are dropped rather than clamped, so Value keeps the
        // last in-range result.
        if (value >= MinValue && value <= MaxValue)
            Value = value;
    }
    
    /// <summary>
    /// Recomputes the geometry whenever the canvas pixel size changes. It must run before
    /// SetupPaints, which reads these widths and _scale.
    /// </summary>
    private void SetupValues(SKImageInfo canvasInfo)
    {
        // The ratio of pixels to view units, for example 3 when a 300-unit-wide view has a 900 px
        // canvas.
        _scale = (float)(Canvas.CanvasSize.Width / Width);
        // Integer division, so an odd width such as 731 gives 365.
        _midX = canvasInfo.Width / 2;
        _trackBackgroundStrokeWidth = canvasInfo.Width * TrackBackgroundStrokeWidthAspectRatio;
        _trackBackgroundStrokeHalfWidth = _trackBackgroundStrokeWidth / 2;
        _dragCircleRadius = canvasInfo.Width * ValueStrokeWidthAspectRatio;
        _dragLineWidth = canvasInfo.Width * DragLineWidthAspectRatio;
        _dragLineStrokeWidth = canvasInfo.Width * DragLineStrokeWidthAspectRatio;
        _dragLineSpacing = canvasInfo.Width * DragLineSpacingAspectRatio;
        // The grip lines are centred on the track. The offset puts the outer lines one stroke plus
        // one spacing away from the middle line.
        _dragLineXStart = _midX - _dragLineWidth / 2;
        _dragLineYOffset = _dragLineStrokeWidth + _dragLineSpacing;
        _sideLineWidth = canvasInfo.Width * SideLineWidthAspectRatio;
        
        // The paints are rebuilt here because their stroke widths and text sizes depend on the
        // geometry just computed.
        SetupPaints();
    }
    
    private void SetupPaints()
    {
        // The base track stroke with round caps. Its colour is reassigned during paint.
        _trackBackgroundPaint = new SKPaint
        {
            Color = _trackBackgroundShadowColor,
            Style = SKPaintStyle.Stroke,
            IsAntialias = true,
            StrokeWidth = _trackBackgroundStrokeWidth,
            StrokeCap = SKStrokeCap.Round,
        };
        
        // Half the track width, blurred by an eighth of the track width.
        _trackBackgroundShadowPaint = new SKPaint
        {
            Color = _trackBackgroundColor,
            Style = SKPaintStyle.Stroke,
            IsAntialias = true,
            StrokeWidth = _trackBackgroundStrokeHalfWidth,
            StrokeCap = SKStrokeCap.Round,
            
            MaskFilter = SKMaskFilter.CreateBlur(SKBlurStyle.Normal, _trackBackgroundStrokeHalfWidth / 4)
        };
        
        _valuePaint = new SKPaint
        {
            Color = _valueColor,
            Style = SKPaintStyle.Stroke,
            IsAntialias = true,
            StrokeWidth = _imageInfo.Width * ValueStrokeWidthAspectRatio,
            StrokeCap = SKStrokeCap.Round,
        };
        
        _dragLinePaint = new SKPaint
        {
            Color = _dragLineColor,
            IsAntialias = true,
            Style = SKPaintStyle.Fill,
            StrokeJoin = SKStrokeJoin.Round,
            StrokeWidth = _dragLineStrokeWidth,
        };
        
        _sideLinePaint = new SKPaint
        {
            Color = _sideLineColor,
            IsAntialias = true,
            Style = SKPaintStyle.Fill,
            StrokeJoin = SKStrokeJoin.Round,
            StrokeWidth = SideLineStrokeWidth * _scale,
        };
        
        _currentTextPaint = new SKPaint
        {
            Color = _currentValueLineColor,
            Style = SKPaintStyle.Fill,
            IsAntialias = true,
            TextAlign = SKTextAlign.Left,
            TextSize = CurrentTextFontSize * _scale,
            Typeface = SkiaSharpHelper.LoadTtfFont(Fonts.Bold)
        };
        
        _boostTextPaint = new SKPaint
        {
            Color = _currentValueLineColor,
            Style = SKPaintStyle.Fill,
            IsAntialias = true,
            TextAlign = SKTextAlign.Right,
            TextSize = BoostTextFontSize * _scale,
            Typeface = SkiaSharpHelper.LoadTtfFont(Fonts.Bold)
        };
        
        _relaxTextPaint = new SKPaint
        {
            Color = _currentValueLineColor,
            Style = SKPaintStyle.Fill,
            IsAntialias = true,
            TextAlign = SKTextAlign.Right,
            TextSize = BoostTextFontSize * _scale,
            Typeface = SkiaSharpHelper.LoadTtfFont(Fonts.Bold)
        };
        
        // Dashes are 2 units on and 12 units off, in scaled pixels.
        _currentValueLinePaint = new SKPaint
        {
            Color = _currentValueLineColor,
            Style = SKPaintStyle.Fill,
            IsAntialias = true,
            StrokeWidth = CurrentValueLineStrokeWidth * _scale,
            PathEffect = SKPathEffect.CreateDash(new float[]
            {
                CurrentValueLineStrokeWidth * _scale,
                CurrentValueLineStrokeWidth * _scale * 6
            }, 0)
        };
        
        // The Icons typeface is needed for the glyph constants to render. Colour and size are
        // changed per tick during paint.
        _fanIconPaint = new SKPaint
        {
            Color = _currentValueLineColor,
            Style = SKPaintStyle.Fill,
            IsAntialias = true,
            TextAlign = SKTextAlign.Right,
            TextSize = FanIconBottomFontSize * _scale,
            Typeface = SkiaSharpHelper.LoadTtfFont(Fonts.Icons)
        };
        
        _percentagePaint = new SKPaint
        {
            Color = _percentageColor,
            Style = SKPaintStyle.Fill,
            IsAntialias = true,
            TextAlign = SKTextAlign.Left,
            TextSize = PercentageFontSize * _scale,
            Typeface = SkiaSharpHelper.LoadTtfFont(Fonts.SemiBold)
        };
        
        _boostIconPaint = new SKPaint
        {
            Color = _currentValueLineColor,
            Style = SKPaintStyle.Fill,
            IsAntialias = true,
            TextAlign = SKTextAlign.Right,
            TextSize = BoostIconFontSize * _scale,
            Typeface = SkiaSharpHelper.LoadTtfFont(Fonts.Icons),
        };
        
        _relaxIconPaint = new SKPaint
        {
            Color = _currentValueLineColor,
            Style = SKPaintStyle.Fill,
            IsAntialias = true,
            TextAlign = SKTextAlign.Right,
            TextSize = BoostIconFontSize * _scale,
            Typeface = SkiaSharpHelper.LoadTtfFont(Fonts.Icons),
        };
        
        _balloonPaint = new SKPaint
        {
            Color = _valueColor,
            Style = SKPaintStyle.Fill,
            IsAntialias = true
        };
        
        _balloonTextPaint = new SKPaint
        {
            Color = _balloonTextColor,
            Style = SKPaintStyle.Fill,
            IsAntialias = true,
            TextAlign = SKTextAlign.Center,
            TextSize = BalloonTextFontSize * _scale,
            Typeface = SkiaSharpHelper.LoadTtfFont(Fonts.Bold)
        };
        
        // Must run after the paints exist, because the bounds depend on each paint's size and
        // typeface.
        MeasureTextsBounds();
    }
    
    private void MeasureTextsBounds()
    {
        _currentTextBounds = GetTextBounds(_txtManualModeCurrent, _currentTextPaint);
        _boostTextBounds = GetTextBounds(_txtManualModeBoost, _boostTextPaint);
        _relaxTextBounds = GetTextBounds(_txtManualModeRelax, _relaxTextPaint);
        _boostIconBounds = GetTextBounds(BoostIcon, _boostIconPaint);
        _relaxIconBounds = GetTextBounds(RelaxIcon, _relaxIconPaint);
    }
    
    /// <summary>
    /// Returns an empty rectangle for empty text or a null paint. Otherwise the measured bounds are
    /// relative to the baseline origin, so Top is negative and Height gives the glyph height.
    /// </summary>
    private SKRect GetTextBounds(string text, SKPaint paint)
    {
        if (string.IsNullOrEmpty(text) || paint is null)
            return default;
        
        var boundingBox = new SKRect();
        paint.MeasureText(text, ref boundingBox);
        
        return boundingBox;
    }
}
