/*
 * Draws a horizontal integer slider on a SkiaSharp canvas and turns touches into values snapped to
 * Step. Bindable properties hold the range, step, texts and decorations. Their change callbacks
 * mostly just invalidate the canvas. MinValue and MaxValue also clear the cached scale, so the
 * next paint recomputes the track offsets, pixels per value and paints. Canvas_PaintSurface draws
 * the track, an optional balloon on a dashed line above the knob, a red zone past
 * MaxAchievableValue, dots, bottom labels and the knob, and sets the text of the side labels.
 * TouchEffect_TouchAction tracks one touch that starts near the knob and feeds UpdateValue, which
 * sets Value and runs the bound commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using Prism.Commands;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Effects;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Managers;
using Prism.Ioc;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using static SkiaSharp.Views.Maui.Extensions;

namespace Ixdalin.Mobile.Sense.Controls
{
    public partial class HorizontalSlider
    {
        #region - Bindable

        /// <summary>
        /// While Value is null the knob sits at the track start and no balloon is drawn.
        /// </summary>
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(int?), typeof(HorizontalSlider),
            propertyChanged: ValuePropertyChanged);

        /// <summary>
        /// Defaults to 0. Changing it or MaxValue clears the cached scale, so pixel positions are
        /// rebuilt for the new range.
        /// </summary>
        public static readonly BindableProperty MinValueProperty = BindableProperty.Create(nameof(MinValue), typeof(int), typeof(HorizontalSlider), defaultValue: DefaultMinValue,
            propertyChanged: MinValuePropertyChanged);

        public static readonly BindableProperty MaxValueProperty = BindableProperty.Create(nameof(MaxValue), typeof(int), typeof(HorizontalSlider), defaultValue: DefaultMaxValue,
            propertyChanged: MaxValuePropertyChanged);

        /// <summary>
        /// When set below MaxValue, the track from this value to its end is drawn as a grey-to-red
        /// zone, and crossing it toggles CommandMaxAchievableValueExceeded. Changes to null do not
        /// trigger a redraw.
        /// </summary>
        public static readonly BindableProperty MaxAchievableValueProperty = BindableProperty.Create(nameof(MaxAchievableValue), typeof(int?), typeof(HorizontalSlider),
            propertyChanged: MaxAchievableValuePropertyChanged);

        /// <summary>
        /// Executed with true when a value first goes above MaxAchievableValue, and with false when
        /// a later value comes back to or below it. It is not executed again while the value stays
        /// on the same side.
        /// </summary>
        public static readonly BindableProperty CommandMaxAchievableValueExceededProperty = BindableProperty.Create(nameof(CommandMaxAchievableValueExceeded), typeof(ICommand), typeof(HorizontalSlider));

        /// <summary>
        /// No default is given, so Step is 0 until bound, and UpdateValue divides by it.
        /// </summary>
        public static readonly BindableProperty StepProperty = BindableProperty.Create(nameof(Step), typeof(int), typeof(HorizontalSlider),
            propertyChanged: StepPropertyChanged);

        public static readonly BindableProperty LeftIconSourceProperty =
            BindableProperty.Create(nameof(LeftIconSource), typeof(string), typeof(HorizontalSlider), propertyChanged: LeftIconSourcePropertyChanged);

        public static readonly BindableProperty LeftTextProperty =
            BindableProperty.Create(nameof(LeftText), typeof(string), typeof(HorizontalSlider), propertyChanged: LeftTextPropertyChanged);

        public static readonly BindableProperty RightTextProperty =
            BindableProperty.Create(nameof(RightText), typeof(string), typeof(HorizontalSlider), propertyChanged: RightTextPropertyChanged);

        public static readonly BindableProperty RightIconSourceProperty =
            BindableProperty.Create(nameof(RightIconSource), typeof(string), typeof(HorizontalSlider), propertyChanged: RightIconSourcePropertyChanged);

        /// <summary>
        /// Shown in the right label in place of RightText when Value equals MinValue. It is also
        /// measured for the track end offset when it is longer than RightText formatted with
        /// MaxValue.
        /// </summary>
        public static readonly BindableProperty RightTextMinimumProperty =
            BindableProperty.Create(nameof(RightTextMinimum), typeof(string), typeof(HorizontalSlider));

        /// <summary>
        /// Toggles the canvas grid between BigSliderHeight and SmallSliderHeight, and may start the
        /// one-time balloon animation.
        /// </summary>
        public static readonly BindableProperty ShowBalloonProperty = BindableProperty.Create(nameof(ShowBalloon), typeof(bool), typeof(HorizontalSlider), defaultValue: false,
            propertyChanged: ShowBalloonPropertyChanged);

        /// <summary>
        /// Format string whose {0} receives the value, used for the balloon text when ValuesLabels
        /// is empty. When it is null the bare number is drawn.
        /// </summary>
        public static readonly BindableProperty BalloonTextProperty =
            BindableProperty.Create(nameof(BalloonText), typeof(string), typeof(HorizontalSlider), propertyChanged: BalloonTextPropertyChanged);

        /// <summary>
        /// Receives the snapped int value only when a tracked touch is released or cancelled, not
        /// on every move.
        /// </summary>
        public static readonly BindableProperty CommandValueChangedProperty = BindableProperty.Create(nameof(CommandValueChanged), typeof(ICommand), typeof(HorizontalSlider));

        public static readonly BindableProperty IsMovingProperty =
            BindableProperty.Create(nameof(IsMoving), typeof(bool?), typeof(HorizontalSlider), defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Indexed by Value minus MinValue. When it is non-empty its entry replaces the number in
        /// the balloon and can widen the balloon.
        /// </summary>
        public static readonly BindableProperty ValuesLabelsProperty = BindableProperty.Create(nameof(ValuesLabels), typeof(List<string>), typeof(HorizontalSlider), propertyChanged: ValuesLabelsPropertyChanged);

        /// <summary>
        /// Values at which small dots are drawn on the track. Dots below Value take the track
        /// color; the others take the dark balloon color.
        /// </summary>
        public static readonly BindableProperty DotsPositionsProperty = BindableProperty.Create(nameof(DotsPositions), typeof(List<int>), typeof(HorizontalSlider), propertyChanged: DotsPositionsPropertyChanged);

        /// <summary>
        /// Pairs of value and text. Each text is drawn centered under the track at its value's x.
        /// With ShowStepsAsValue, the text whose value equals Value is also shown in the right
        /// label.
        /// </summary>
        public static readonly BindableProperty BottomLabelsProperty = BindableProperty.Create(nameof(BottomLabels), typeof(List<(int, string)>), typeof(HorizontalSlider), propertyChanged: BottomLabelsPropertyChanged);

        public static readonly BindableProperty ShowStepsAsValueProperty = BindableProperty.Create(nameof(ShowStepsAsValue), typeof(bool), typeof(HorizontalSlider), propertyChanged: ShowStepsAsValuePropertyChanged);

        /// <summary>
        /// Height in DIP used when no balloon is shown. The default is 44.
        /// </summary>
        public static readonly BindableProperty SmallSliderHeightProperty = BindableProperty.Create(nameof(SmallSliderHeight), typeof(int), typeof(HorizontalSlider), defaultValue: DefaultSmallSliderHeight, propertyChanged: SmallSliderHeightPropertyChanged);
        #endregion

        #region - Properties

        public int? Value
        {
            get => (int?)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public int MinValue
        {
            get => (int)GetValue(MinValueProperty);
            set => SetValue(MinValueProperty, value);
        }

        public int MaxValue
        {
            get => (int)GetValue(MaxValueProperty);
            set => SetValue(MaxValueProperty, value);
        }

        public int? MaxAchievableValue
        {
            get => (int?)GetValue(MaxAchievableValueProperty);
            set => SetValue(MaxAchievableValueProperty, value);
        }

        public ICommand CommandMaxAchievableValueExceeded
        {
            get => (ICommand)GetValue(CommandMaxAchievableValueExceededProperty);
            set => SetValue(CommandMaxAchievableValueExceededProperty, value);
        }

        public int Step
        {
            get => (int)GetValue(StepProperty);
            set => SetValue(StepProperty, value);
        }

        public string LeftIconSource
        {
            get => (string)GetValue(LeftIconSourceProperty);
            set => SetValue(LeftIconSourceProperty, value);
        }

        public string LeftText
        {
            get => (string)GetValue(LeftTextProperty);
            set => SetValue(LeftTextProperty, value);
        }

        public string RightText
        {
            get => (string)GetValue(RightTextProperty);
            set => SetValue(RightTextProperty, value);
        }

        public string RightIconSource
        {
            get => (string)GetValue(RightIconSourceProperty);
            set => SetValue(RightIconSourceProperty, value);
        }

        public string RightTextMinimum
        {
            get => (string)GetValue(RightTextMinimumProperty);
            set => SetValue(RightTextMinimumProperty, value);
        }

        public bool ShowBalloon
        {
            get => (bool)GetValue(ShowBalloonProperty);
            set => SetValue(ShowBalloonProperty, value);
        }

        public string BalloonText
        {
            get => (string)GetValue(BalloonTextProperty);
            set => SetValue(BalloonTextProperty, value);
        }

        public ICommand CommandValueChanged
        {
            get => (ICommand)GetValue(CommandValueChangedProperty);
            set => SetValue(CommandValueChangedProperty, value);
        }

        /// <summary>
        /// Gets true on Touch start, set to false on Touch end.
        /// </summary>
        public bool? IsMoving
        {
            get => (bool?)GetValue(IsMovingProperty);
            set => SetValue(IsMovingProperty, value);
        }

        public List<string> ValuesLabels
        {
            get => (List<string>)GetValue(ValuesLabelsProperty);
            set => SetValue(ValuesLabelsProperty, value);
        }

        public List<int> DotsPositions
        {
            get => (List<int>)GetValue(DotsPositionsProperty);
            set => SetValue(DotsPositionsProperty, value);
        }

        public List<(int value, string text)> BottomLabels
        {
            get => (List<(int, string)>)GetValue(BottomLabelsProperty);
            set => SetValue(BottomLabelsProperty, value);
        }

        public bool ShowStepsAsValue
        {
            get => (bool)GetValue(ShowStepsAsValueProperty);
            set => SetValue(ShowStepsAsValueProperty, value);
        }

        public int SmallSliderHeight
        {
            get => (int)GetValue(SmallSliderHeightProperty);
            set => SetValue(SmallSliderHeightProperty, value);
        }
        #endregion

        #region - Events

        private static void ValuePropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is HorizontalSlider horizontalSlider)
            {
                // Every change redraws. The first assignment, coming from null, does not start the
                // balloon animation. Later changes do.
                horizontalSlider.Canvas.InvalidateSurface();

                if (oldValue != null)
                {

                    if (!horizontalSlider._balloonAnimationFinished && !horizontalSlider._balloonAnimationStarted)
                    {
                        _ = horizontalSlider.AnimateBalloonAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Zeroing _scale makes the next paint's scale comparison fail, so offsets, pixels per
        /// value and paints are recomputed for the new minimum.
        /// </summary>
        private static void MinValuePropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is HorizontalSlider horizontalSlider)
            {
                horizontalSlider._scale = 0;
                horizontalSlider.Canvas.InvalidateSurface();
            }
        }

        /// <summary>
        /// Same reset as for MinValue. Pixels per value divide the track width by MaxValue minus
        /// MinValue.
        /// </summary>
        private static void MaxValuePropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is HorizontalSlider horizontalSlider)
            {
                horizontalSlider._scale = 0;
                horizontalSlider.Canvas.InvalidateSurface();
            }
        }

        private static void MaxAchievableValuePropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is HorizontalSlider horizontalSlider && newValue is not null)
            {
                horizontalSlider.Canvas.InvalidateSurface();
            }
        }

        private static void StepPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is HorizontalSlider horizontalSlider)
            {
                horizontalSlider.Canvas.InvalidateSurface();
            }
        }

        /// <summary>
        /// A null or non-string new value is ignored, so the label keeps its previous text. The
        /// same holds for the other three label callbacks.
        /// </summary>
        private static void LeftIconSourcePropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is HorizontalSlider horizontalSlider && newValue is string newValueString)
            {
                horizontalSlider.LeftIconLabel.Text = newValueString;
                horizontalSlider.Canvas.InvalidateSurface();
            }
        }

        private static void LeftTextPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is HorizontalSlider horizontalSlider && newValue is string newValueString)
            {
                horizontalSlider.LeftLabel.Text = newValueString;
                horizontalSlider.Canvas.InvalidateSurface();
            }
        }

        private static void RightTextPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is HorizontalSlider horizontalSlider && newValue is string newValueString)
            {
                horizontalSlider.RightLabel.Text = newValueString;
                horizontalSlider.Canvas.InvalidateSurface();
            }
        }

        private static void RightIconSourcePropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is HorizontalSlider horizontalSlider && newValue is string newValueString)
            {
                horizontalSlider.RightIconLabel.Text = newValueString;
                horizontalSlider.Canvas.InvalidateSurface();
            }
        }

        /// <summary>
        /// This sets the grid's target height; Canvas_PaintSurface later sets the control's own
        /// HeightRequest from the balloon scale. AnimateBalloonAsync returns at once while Value is
        /// null, leaving both flags false, so a later Value change can still start it.
        /// </summary>
        private static void ShowBalloonPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is HorizontalSlider horizontalSlider && newValue is bool newValueBool)
            {
                horizontalSlider.GridCanvas.HeightRequest = newValueBool ? BigSliderHeight : horizontalSlider.SmallSliderHeight;

                if (!horizontalSlider._balloonAnimationFinished && !horizontalSlider._balloonAnimationStarted)
                {
                    _ = horizontalSlider.AnimateBalloonAsync();
                }
            }
        }

        private static void BalloonTextPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is HorizontalSlider horizontalSlider && newValue is string newValueString)
            {
                horizontalSlider.Canvas.InvalidateSurface();
            }
        }

        private static void ValuesLabelsPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is HorizontalSlider horizontalSlider)
            {
                horizontalSlider.Canvas.InvalidateSurface();
            }
        }

        private static void DotsPositionsPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is HorizontalSlider horizontalSlider)
            {
                horizontalSlider.Canvas.InvalidateSurface();
            }
        }

        private static void BottomLabelsPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is HorizontalSlider horizontalSlider)
            {
                horizontalSlider.Canvas.InvalidateSurface();
            }
        }

        private static void ShowStepsAsValuePropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is HorizontalSlider horizontalSlider)
            {
                horizontalSlider.Canvas.InvalidateSurface();
            }
        }

        private static void SmallSliderHeightPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is HorizontalSlider horizontalSlider)
            {
                horizontalSlider.Canvas.InvalidateSurface();
            }
        }
        #endregion

        #region - Private variables
        /// <summary>
        /// Supplies the typefaces for the balloon text and bottom label paints, so it must be
        /// resolved before the first paint.
        /// </summary>
        private readonly IAssetsManager _assetsManager;
        /// <summary>
        /// Most sizes below are in DIP. The drawing code multiplies them by _scale to get canvas
        /// pixels.
        /// </summary>
        private const int DefaultSmallSliderHeight = 44;
        /// <summary>
        /// 118 = 22 (half the small height) + 64 (balloon line) + 32 (balloon), the height reached
        /// when the balloon is at full scale.
        /// </summary>
        private const int BigSliderHeight = 118;
        private const int DragCircleRadius = 14;
        private const int DragCircleBorderWidth = 1;
        private const int DragCircleShadowRadius = 2;
        private const int DragCircleShadowOffsetY = 2;
        private const int TrackHeight = 2;
        private const int BalloonWidth = 72;
        private const int BalloonHeight = 32;
        private const int BalloonCornerRadius = 4;
        private const int BalloonTriangleHeight = 8;
        private const int BalloonLineWidth = 2;
        private const int BalloonLineHeight = 64;
        private const float BalloonLineDashHeight = 4;
        private const int ValueTextSize = 14;
        private const int ValueTextMargin = 4;
        private const int DefaultMinValue = 0;
        private const int DefaultMaxValue = 100;
        private const float DotRadius = 1.5f;
        private const int BottomMargin = 5;
        private const int BottomLabelMargin = 70;
        /// <summary>
        /// Factor applied to the x of MaxAchievableValue to find where the grey-to-red gradient
        /// ends and the solid red starts.
        /// </summary>
        private const float MaximumValueGradientWidth = 1.35f;

        private SKPaint _trackPaint;
        private SKPaint _valueTrackPaint;
        private SKPaint _dragCirclePaint;
        private SKPaint _dragCircleBorderPaint;
        private SKPaint _balloonPaint;
        private SKPaint _balloonLinePaint;
        private SKPaint _valuePaint;
        private SKPaint _dotPaint;
        private SKPaint _maximumValueIndicatorPaint;
        private SKPaint _maximumValueIndicatorGradientPaint;
        private SKPaint _bottomLabelPaint;
        private SKColor _trackColor = SenseColors.HorizontalSliderLightGrey.ToSKColor();
        private SKColor _valueColor = SenseColors.TextDarkGrey.ToSKColor();
        private SKColor _dragCircleColor = SKColors.White;
        private SKColor _dragCircleBorderColor = SenseColors.HorizontalSliderLightGrey.ToSKColor();
        private SKColor _dragCircleShadowColor = SenseColors.HorizontalSliderLightGrey.ToSKColor();
        private SKColor _balloonColor = SenseColors.TextDarkGrey.ToSKColor();
        private SKColor _bottomLabelColor = SenseColors.HorizontalSliderLightGrey.ToSKColor();
        /// <summary>
        /// Pixel x of the knob center. Touch hit testing also reads it, so it reflects the last
        /// paint.
        /// </summary>
        private float _valueX;
        /// <summary>
        /// Pixels per value unit. Example: a 1000 px canvas with 108 px offsets on both sides and
        /// range 0..100 gives 784 / 100 = 7.84.
        /// </summary>
        private float _valueXDenominator;
        /// <summary>
        /// Pixel distances from the canvas edges to the track ends. Both are at least half a scaled
        /// balloon width.
        /// </summary>
        private float _offsetXStart;
        private float _offsetXEnd;
        private float _trackEndX;
        /// <summary>
        /// Canvas pixels per DIP from the last recompute. 0 marks the cached layout as stale.
        /// </summary>
        private float _scale;
        /// <summary>
        /// Balloon and line sizes in DIP at the current animation scale. They are recomputed on
        /// every paint that shows the balloon.
        /// </summary>
        private int _balloonCurrentWidth;
        private int _balloonCurrentHeight;
        private int _balloonLineCurrentHeight;
        /// <summary>
        /// The balloon starts at half size and its line at a quarter. AnimateBalloonAsync adds the
        /// step values until both reach _balloonFullScale.
        /// </summary>
        private float _balloonCurrentScale = 0.5f;
        private float _balloonScaleStep = 0.1f;
        private float _balloonFullScale = 1;
        private float _balloonLineCurrentScale = 0.25f;
        private float _balloonLineScaleStep = 0.15f;
        private float _balloonTriangleScaledHeight;
        /// <summary>
        /// Pixel y of the track, the knob and the dots: the bottom of the dashed line when the
        /// balloon shows, otherwise the canvas middle.
        /// </summary>
        private float _sliderCenterY;
        private float _balloonScaledCornerRadius;
        private float _dragCircleScaledRadius;
        private float _dotScaledRadius;
        /// <summary>
        /// Set to 22 DIP, the room kept below the track when the balloon is shown.
        /// </summary>
        private float _baseHalfHeight;
        /// <summary>
        /// Null until the first balloon text is drawn. It is then measured once and reused for
        /// every later value.
        /// </summary>
        private float? _valueHalfTextHeight;
        /// <summary>
        /// The animation loop runs from 0 to this bound inclusive: six steps of 50 ms.
        /// </summary>
        private int _animationDuration = 5;
        private bool _isFirstDraw = true;
        /// <summary>
        /// -1 means no touch is being tracked. Otherwise it holds the id of the press that began
        /// inside the knob's hit area.
        /// </summary>
        private long _touchId = -1;
        /// <summary>
        /// Remembers on which side of MaxAchievableValue the last value fell, so the exceeded
        /// command runs only on crossings.
        /// </summary>
        private bool _valueExceededMaxAchievableValue;
        private SKPoint _previousPoint;
        private SKPoint _point;
        /// <summary>
        /// Reset to identity on each press. Each move adds the drag delta in pixels to its
        /// translation.
        /// </summary>
        private SKMatrix _matrix;
        private SKImageInfo _imageInfo;
        /// <summary>
        /// Together these guard AnimateBalloonAsync. Neither is ever reset, so the animation runs
        /// at most once per control.
        /// </summary>
        private bool _balloonAnimationStarted;
        private bool _balloonAnimationFinished;
        #endregion

        #region - Constructor

        public HorizontalSlider()
        {
            InitializeComponent();

            // The content grid is sized for the balloon layout from the start.
            GridContent.HeightRequest = BigSliderHeight;
            // Resolved from Prism's container here because SetupPaints, which runs on the first
            // paint, needs the typefaces.
            _assetsManager = (IAssetsManager)ContainerLocator.Container.Resolve(typeof(IAssetsManager));
        }
        #endregion

        #region - Paint surface

        private void Canvas_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            // If the balloon is already on at the first paint, it is shown at full size at once
            // instead of growing.
            if (_isFirstDraw)
            {
                _isFirstDraw = false;

                if (ShowBalloon)
                {
                    HeightRequest = BigSliderHeight;
                    _balloonCurrentScale = _balloonFullScale;
                    _balloonLineCurrentScale = _balloonFullScale;
                }
            }

            _imageInfo = e.Info;
            var surface = e.Surface;
            var canvas = surface.Canvas;
            // Pixels per DIP, for example 3 when a 360 DIP wide control has a 1080 px canvas.
            var canvasScale = (float)(Canvas.CanvasSize.Width / Width);

            // Offsets, the pixels per value and the paints are recomputed only when the
            // pixel-per-DIP scale changes or MinValue or MaxValue change. Changes to labels alone
            // do not refresh these cached numbers.
            if (_scale != canvasScale)
            {
                _scale = canvasScale;
                // The track starts 16 DIP plus the left icon's width from the left edge.
                _offsetXStart = (16 + (int)LeftIconLabel.Width) * _scale;

                // Without a balloon, the right label shows the value. The widest text it can ever
                // show is measured, so the track end stays put while the value changes.
                if (!ShowBalloon && RightText is not null)
                {
                    if (ShowStepsAsValue && !BottomLabels.IsNullOrEmpty())
                    {
                        // The widest bottom label is picked by character count.
                        var rightLabelWidest = BottomLabels.Select(x => x.text).MaxBy(x => x.Length);
                        RightLabel.Text = rightLabelWidest;
                    }
                    else
                    {
                        var rightLabelWidest = string.Format(RightText, MaxValue.ToString());
                        // For example, RightText "{0} %" with MaxValue 100 gives "100 %".
                        // RightTextMinimum is used instead only when it has more characters.
                        RightLabel.Text = rightLabelWidest.Length > (RightTextMinimum?.Length ?? 0) ? rightLabelWidest : RightTextMinimum;
                    }

                    // Measured with an unlimited width, so the full text width is returned.
                    var rightLabelWidth = RightLabel.Measure(int.MaxValue, HeightRequest).Width;
                    // 16 DIP of margin plus the label width plus 4 DIP of gap, converted to
                    // pixels.
                    _offsetXEnd = (16 + (int)rightLabelWidth + 4) * _scale;

                }
                else
                {
                    // With the balloon or without RightText, the current rendered widths of the
                    // right label and icon decide the end offset.
                    var maxWidth = Math.Max((int)RightLabel.Width, (int)RightIconLabel.Width);
                    _offsetXEnd = (16 + maxWidth) * _scale;
                }

                // Keeps half a balloon of room on each side so the balloon stays inside the canvas
                // at the track ends: at scale 3, 72 * 3 / 2 = 108 px.
                _offsetXStart = Math.Max(_offsetXStart, (BalloonWidth * _scale) / 2);
                _offsetXEnd = Math.Max(_offsetXEnd, (BalloonWidth * _scale) / 2);
                _trackEndX = _imageInfo.Width - _offsetXEnd;
                _valueXDenominator = (_imageInfo.Width - _offsetXStart - _offsetXEnd) / (MaxValue - MinValue);
                _balloonTriangleScaledHeight = BalloonTriangleHeight * _scale;
                _balloonScaledCornerRadius = BalloonCornerRadius * _scale;
                _dragCircleScaledRadius = DragCircleRadius * _scale;
                _dotScaledRadius = DotRadius * _scale;
                _baseHalfHeight = DefaultSmallSliderHeight / 2;
                // Paints are rebuilt here because their stroke widths, text sizes and shadows
                // depend on _scale.
                SetupPaints();
            }

            if (Value is not null && ShowBalloon)
            {
                _balloonCurrentWidth = (int)(BalloonWidth * _balloonCurrentScale);
                _balloonCurrentHeight = (int)(BalloonHeight * _balloonCurrentScale);
                _balloonLineCurrentHeight = (int)(BalloonLineHeight * _balloonLineCurrentScale);

                // At full scale: 22 + 64 + 32 = 118 DIP. At the starting scales of 0.5 and 0.25:
                // 22 + 16 + 16 = 54 DIP.
                HeightRequest = _baseHalfHeight + _balloonLineCurrentHeight + _balloonCurrentHeight;
                // While the laid-out height differs from the new request, this pass returns before
                // clearing or drawing.
                if (HeightRequest != (int)Height)
                {
                    return;
                }
            }
            else if (ShowBalloon)
            {
                // With the balloon on but no value, the height is 44 DIP and the track sits in its
                // middle.
                HeightRequest = _baseHalfHeight * 2;
            }
            else
            {
                HeightRequest = SmallSliderHeight;
            }

            canvas.Clear(SKColors.Transparent);

            if (Value.HasValue)
            {
                // Example: Value 50 with 7.84 px per unit and a 108 px start offset gives 50 *
                // 7.84 + 108 = 500 px.
                _valueX = (Value.Value - MinValue) * _valueXDenominator + _offsetXStart;
            }
            else
            {
                _valueX = _offsetXStart;
            }

            if (Value.HasValue && ShowBalloon)
            {
                var balloonHeight = _balloonCurrentHeight * _scale;
                var balloonLineHeight = _balloonLineCurrentHeight * _scale;
                var balloonWidth = _balloonCurrentWidth * _scale;
                // The track sits at the bottom of the dashed line, which hangs below the balloon.
                _sliderCenterY = balloonLineHeight + balloonHeight;

                if (!ValuesLabels.IsNullOrEmpty() && Value != null && Value - MinValue >= 0)
                {
                    var bounds = new SKRect();
                    _valuePaint.MeasureText(ValuesLabels[(int)Value - MinValue].ToString(), ref bounds);
                    // The label needs 8 DIP of padding. At scale 3, a 216 px balloon and a 220 px
                    // label leave 216 - 220 - 24 = -28, so the balloon grows to 244 px.
                    var spareBalloonWidth = balloonWidth - bounds.Width - (8 * _scale);

                    if (spareBalloonWidth < 0)
                    {
                        balloonWidth += Math.Abs(spareBalloonWidth);
                    }
                }

                // Balloon
                canvas.DrawRoundRect(_valueX - balloonWidth / 2, 0, balloonWidth, balloonHeight, _balloonScaledCornerRadius, _balloonScaledCornerRadius, _balloonPaint);
                // The pointer is a triangle whose base, twice its height, lies on the balloon
                // bottom, with its tip pointing down at the knob x.
                var path = new SKPath();
                path.MoveTo(_valueX - _balloonTriangleScaledHeight, balloonHeight);
                path.LineTo(_valueX + _balloonTriangleScaledHeight, balloonHeight);
                path.LineTo(_valueX, balloonHeight + _balloonTriangleScaledHeight);
                path.LineTo(_valueX - _balloonTriangleScaledHeight, balloonHeight);
                canvas.DrawPath(path, _balloonPaint);

                // Balloon line
                canvas.DrawLine(_valueX, _sliderCenterY, _valueX, _sliderCenterY - balloonLineHeight, _balloonLinePaint);

                // The offset is 3/7 of the first value's text height. Added to half the balloon
                // height, it puts the baseline so the centered text looks vertically centered.
                if (!_valueHalfTextHeight.HasValue && Value.HasValue)
                {
                    var bounds = new SKRect();
                    _valuePaint.MeasureText(Value.ToString(), ref bounds);
                    _valueHalfTextHeight = bounds.Height * 3 / 7;
                }

                if (_valueHalfTextHeight.HasValue)
                {
                    if (ValuesLabels.IsNullOrEmpty())
                    {
                        // _valuePaint centers the text horizontally on _valueX.
                        var text = BalloonText is null ? Value.ToString() : string.Format(BalloonText, Value.ToString());
                        canvas.DrawText(text, _valueX, balloonHeight / 2 + _valueHalfTextHeight.Value, _valuePaint);
                    }
                    else if (Value - MinValue >= 0)
                    {
                        canvas.DrawText(ValuesLabels[(int)Value - MinValue], _valueX, balloonHeight / 2 + _valueHalfTextHeight.Value, _valuePaint);
                    }
                }
            }
            else
            {
                // Without the balloon, the track is centered in the clip bounds.
                _sliderCenterY = canvas.DeviceClipBounds.Height / 2;
            }

            // Background track
            canvas.DrawLine(_offsetXStart, _sliderCenterY, _trackEndX, _sliderCenterY, _trackPaint);

            // Maximum value indicator
            if (MaxAchievableValue is not null && MaxAchievableValue < MaxValue)
            {
                // Example: MaxAchievableValue 37 with 7.84 px per unit and a 108 px start offset
                // gives 37 * 7.84 + 108 ≈ 398 px.
                var maxValueX = ((int)MaxAchievableValue - MinValue) * _valueXDenominator + _offsetXStart;
                // The factor scales the absolute x, not a distance from it: 398 * 1.35 ≈ 537 px,
                // clamped to the track end.
                var maxValueGradientX = maxValueX * MaximumValueGradientWidth;

                if (maxValueGradientX > _trackEndX)
                {
                    maxValueGradientX = _trackEndX;
                }

                var beginningXYPoint = new SKPoint(maxValueX, _sliderCenterY);
                var endXYPoint = new SKPoint(maxValueGradientX, _sliderCenterY);

                // A new gradient shader runs from light grey at the limit to red at the gradient
                // end.
                _maximumValueIndicatorGradientPaint.Shader = SKShader.CreateLinearGradient(beginningXYPoint, endXYPoint, new[] { SenseColors.HorizontalSliderLightGrey.ToSKColor(), SenseColors.ErrorTextRed.ToSKColor() }, SKShaderTileMode.Clamp);
                canvas.DrawLine(beginningXYPoint.X, _sliderCenterY, endXYPoint.X, _sliderCenterY, _maximumValueIndicatorGradientPaint);
                // The rest of the track past the gradient is drawn solid red. The value track
                // drawn next covers the part of these lines below the knob.
                canvas.DrawLine(endXYPoint.X, _sliderCenterY, _trackEndX, _sliderCenterY, _maximumValueIndicatorPaint);
            }

            // Value track
            canvas.DrawLine(_offsetXStart, _sliderCenterY, _valueX, _sliderCenterY, _valueTrackPaint);

            // Dots
            if (!DotsPositions.IsNullOrEmpty())
            {
                foreach (var dot in DotsPositions)
                {
                    // Dots are placed by the same value-to-pixel mapping as the knob.
                    var dotX = (dot - MinValue) * _valueXDenominator + _offsetXStart;
                    // When Value is null the comparison is false, so every dot is dark.
                    _dotPaint.Color = dot < Value ? _trackColor : _balloonColor;
                    canvas.DrawCircle(dotX, _sliderCenterY, _dotScaledRadius, _dotPaint);
                }
            }

            // Bottom labels
            if (!BottomLabels.IsNullOrEmpty())
            {
                foreach (var tuple in BottomLabels)
                {
                    var bounds = new SKRect();
                    _bottomLabelPaint.MeasureText(tuple.text.ToString(), ref bounds);
                    // Each label is centered on its value's x, BottomLabelMargin below the track
                    // center.
                    var textX = (tuple.value - MinValue) * _valueXDenominator + _offsetXStart;
                    canvas.DrawText(tuple.text, textX, _sliderCenterY + BottomLabelMargin, _bottomLabelPaint);
                }
            }

            // Drag circle
            canvas.DrawCircle(_valueX, _sliderCenterY, _dragCircleScaledRadius, _dragCirclePaint);
            // The border stroke is drawn over the filled, shadowed circle.
            canvas.DrawCircle(_valueX, _sliderCenterY, _dragCircleScaledRadius, _dragCircleBorderPaint);

            // Left icon & label
            LeftIconLabel.Margin = new Thickness(0, 0, 0,
                (_imageInfo.Height - _sliderCenterY - (LeftIconLabel.FontSize * _scale / 2)) / _scale);

            // Right icon & label
            RightLabel.Margin = new Thickness(0, 0, 0,
                (_imageInfo.Height - _sliderCenterY - (RightLabel.FontSize * _scale / 2)) / _scale);

            // The right label text is refreshed on every paint to show the current value.
            if (!ShowBalloon && RightText is not null)
            {
                if (ShowStepsAsValue && !BottomLabels.IsNullOrEmpty())
                {
                    // With no matching value, FirstOrDefault returns the default tuple (0, null),
                    // which the first switch arm turns into an empty string.
                    var displayAsValue = BottomLabels.FirstOrDefault(x => x.value == Value);
                    RightLabel.Text = displayAsValue switch
                    {
                        { value: 0, text: null } => string.Empty,
                        var (_, text) => displayAsValue.text
                    };
                }
                else
                {
                    // At MinValue, RightTextMinimum replaces the formatted text when it is set.
                    RightLabel.Text = Value == MinValue && RightTextMinimum is not null ? RightTextMinimum : string.Format(RightText, Value.ToString());
                }

                // The label turns red while the last value is above MaxAchievableValue.
                RightLabel.TextColor = MaxAchievableValue is not null && _valueExceededMaxAchievableValue ? SenseColors.ErrorTextRed : SenseColors.TextDarkGrey;
            }

            canvas.SetMatrix(_matrix);
        }

        private async Task AnimateBalloonAsync()
        {
            // With no value or no balloon it returns without setting either flag.
            if (Value.HasValue && ShowBalloon)
            {
                _balloonAnimationStarted = true;

                for (var i = 0; i <= _animationDuration; i++)
                {
                    await Task.Delay(50);

                    _balloonCurrentScale += _balloonScaleStep;

                    if (_balloonCurrentScale > _balloonFullScale)
                    {
                        _balloonCurrentScale = _balloonFullScale;
                    }

                    _balloonLineCurrentScale += _balloonLineScaleStep;

                    if (_balloonLineCurrentScale > _balloonFullScale)
                    {
                        _balloonLineCurrentScale = _balloonFullScale;
                    }

                    // Each redraw raises HeightRequest to match the grown balloon.
                    Canvas.InvalidateSurface();
                }

                // Never cleared, so later Value or ShowBalloon changes do not animate again.
                _balloonAnimationFinished = true;
            }
        }

        // You can create a Paint object once and re-use it instead of creating a new one in OnPaintSurface.
        private void SetupPaints()
        {
            // Stroke widths are in pixels, so they scale with _scale. Round caps give the track
            // rounded ends.
            _trackPaint = new SKPaint
            {
                Color = _trackColor,
                Style = SKPaintStyle.Fill,
                IsAntialias = true,
                StrokeWidth = TrackHeight * _scale,
                StrokeCap = SKStrokeCap.Round
            };

            // SrcATop draws only where pixels already exist, so the dark value track shows on top
            // of the grey or red track drawn before it.
            _valueTrackPaint = new SKPaint
            {
                Color = _valueColor,
                Style = SKPaintStyle.Fill,
                IsAntialias = true,
                StrokeWidth = TrackHeight * _scale,
                StrokeCap = SKStrokeCap.Round,
                BlendMode = SKBlendMode.SrcATop
            };

            _dragCirclePaint = new SKPaint
            {
                Color = _dragCircleColor,
                IsAntialias = true,
                Style = SKPaintStyle.Fill,
                // Shadow
                ImageFilter = SKImageFilter.CreateDropShadow(0f, DragCircleShadowOffsetY * _scale, DragCircleShadowRadius * _scale, DragCircleShadowRadius * _scale, _dragCircleShadowColor)
            };

            _dragCircleBorderPaint = new SKPaint
            {
                Color = _dragCircleBorderColor,
                IsAntialias = true,
                Style = SKPaintStyle.Stroke,
                StrokeJoin = SKStrokeJoin.Round,
                StrokeWidth = DragCircleBorderWidth * _scale,
            };

            _balloonPaint = new SKPaint
            {
                Color = _balloonColor,
                Style = SKPaintStyle.Fill,
                IsAntialias = true
            };

            _balloonLinePaint = new SKPaint
            {
                Color = _balloonColor,
                Style = SKPaintStyle.Fill,
                IsAntialias = true,
                StrokeWidth = BalloonLineWidth * _scale,
                PathEffect = SKPathEffect.CreateDash(new[] { BalloonLineDashHeight * _scale, BalloonLineDashHeight * _scale }, BalloonLineDashHeight * _scale)
            };

            // White, centered text drawn inside the dark balloon.
            _valuePaint = new SKPaint
            {
                Color = SKColors.White,
                Style = SKPaintStyle.Fill,
                IsAntialias = true,
                TextAlign = SKTextAlign.Center,
                TextSize = ValueTextSize * _scale,
                Typeface = _assetsManager.GetSansProSemiBoldSkTypeface()
            };

            // Same size as the balloon text, but light grey and in the regular typeface.
            _bottomLabelPaint = new SKPaint
            {
                Color = _bottomLabelColor,
                Style = SKPaintStyle.Fill,
                IsAntialias = true,
                TextAlign = SKTextAlign.Center,
                TextSize = ValueTextSize * _scale,
                Typeface = _assetsManager.GetSansProRegularSkTypeface()
            };

            _dotPaint = new SKPaint
            {
                Color = SenseColors.TextDarkGrey.ToSKColor(),
                IsAntialias = true,
                Style = SKPaintStyle.Fill
            };

            // Both fields hold the same SKPaint instance: red, with square caps and SrcATop
            // blending.
            _maximumValueIndicatorPaint = _maximumValueIndicatorGradientPaint = new SKPaint
            {
                Color = SenseColors.ErrorTextRed.ToSKColor(),
                IsAntialias = true,
                Style = SKPaintStyle.Fill,
                StrokeWidth = TrackHeight * _scale,
                StrokeCap = SKStrokeCap.Square,
                BlendMode = SKBlendMode.SrcATop
            };
        }
        #endregion

        #region - Gesture

        private void TouchEffect_TouchAction(object sender, TouchActionEventArgs args)
        {
            // Converts the touch location from DIP to canvas pixels so it matches _valueX and the
            // offsets.
            _point = new SKPoint
            {
                X = (float)(Canvas.CanvasSize.Width * args.Location.X / Canvas.Width),
                Y = (float)(Canvas.CanvasSize.Height * args.Location.Y / Canvas.Height)
            };

            switch (args.Type)
            {
                case TouchActionType.Pressed:

                    IsMoving = true;

                    // The matrix is reset to identity, so MapRect leaves the rectangle unchanged.
                    _matrix = SKMatrix.CreateIdentity();
                    // The hit area is _offsetXStart pixels to each side of the knob over the full
                    // height. For example, a knob at 500 px with a 108 px offset accepts x from
                    // 392 to 608.
                    var contactRectangle = new SKRect(_valueX - _offsetXStart, 0, _valueX + _offsetXStart, _imageInfo.Height);
                    contactRectangle = _matrix.MapRect(contactRectangle);

                    // A press outside the hit area is not tracked, though IsMoving is still set to
                    // true.
                    if (contactRectangle.Contains(_point))
                    {
                        _touchId = args.Id;
                        _previousPoint = _point;

                        UpdateValue();
                    }

                    break;

                case TouchActionType.Moved:

                    // Moves from other touches, or after a press outside the hit area, are
                    // ignored.
                    if (_touchId == args.Id)
                    {
                        // The drag delta is added to the matrix translation, and _previousPoint
                        // then advances to the current point.
                        _matrix.TransX += _point.X - _previousPoint.X;
                        _matrix.TransY += _point.Y - _previousPoint.Y;
                        _previousPoint = _point;

                        UpdateValue();

                        // Redraws here as well as through the Value setter, for moves that do not
                        // change Value.
                        Canvas.InvalidateSurface();
                    }

                    break;

                case TouchActionType.Released:
                case TouchActionType.Cancelled:

                    // Release and cancel commit the value computed from the last touch point only
                    // when the press started inside the hit area.
                    if (_touchId == args.Id)
                    {
                        UpdateValue(true);
                    }

                    // Any release or cancel stops tracking, even for a touch that was never
                    // tracked.
                    _touchId = -1;

                    IsMoving = false;

                    break;
            }
        }
        #endregion

        #region - Private methods

        private void UpdateValue(bool executeCommandValueChanged = false)
        {
            // Converts the touch X in pixels to a value snapped to Step. Example: a 1000 px canvas
            // with 100 px offsets on each side has an 800 px track. With range 0..100 and Step 5,
            // a touch at X=510 gives 410 / 800 * 100 = 51.25, which truncates to 51 and then
            // rounds to 50. Step must be non-zero and MaxValue must differ from MinValue.
            int value = (int)(((_point.X - _offsetXStart) / (_imageInfo.Width - _offsetXStart - _offsetXEnd)) * (MaxValue - MinValue));

            // Math.Round rounds halves to even: with Step 10, 25 / 10 = 2.5 → 2 → 20, but 35 / 10
            // = 3.5 → 4 → 40.
            value = (int)(Math.Round((float)(value + MinValue) / Step) * Step);

            // The clamp runs after rounding because rounding can step past the ends. With range
            // 0..98 and Step 5, a touch at the far right gives 98 → 19.6 → 20 → 100, clamped to
            // 98. Touches left of the track give negative values.
            if (value < MinValue)
                value = MinValue;
            else if (value > MaxValue)
                value = MaxValue;

            // Setting Value runs ValuePropertyChanged, which redraws and may start the balloon
            // animation.
            Value = value;

            // Only the release path asks for this, so bound code sees one value per gesture.
            if (executeCommandValueChanged)
            {
                CommandValueChanged?.Execute(value);
            }

            // The flag makes the command run only on crossings. While MaxAchievableValue is null,
            // the else branch's comparison is false, so the flag keeps its last state.
            if (MaxAchievableValue is not null && value > MaxAchievableValue && !_valueExceededMaxAchievableValue)
            {
                CommandMaxAchievableValueExceeded?.Execute(true);
                _valueExceededMaxAchievableValue = true;
            }
            else if (value <= MaxAchievableValue && _valueExceededMaxAchievableValue)
            {
                CommandMaxAchievableValueExceeded?.Execute(false);
                _valueExceededMaxAchievableValue = false;
            }
        }
        #endregion
    }
}
