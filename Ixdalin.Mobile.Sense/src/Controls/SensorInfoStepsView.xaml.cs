/*
 * Draws a horizontal scale of sensor value ranges on a SkiaSharp canvas. Each step gets a coloured
 * bar segment, with its lower bound above its left edge and its label below it; the last upper
 * bound and the unit go at the top right. Setting SensorInfo only invalidates the surface, and all
 * the work happens in the paint handler. The handler rebuilds the paints when the surface size
 * changes, sets the open-ended flags, then asks CalculateStepsWidths for a width per step and lays
 * the segments out left to right by adding up those widths. An open-ended first or last step gets
 * a fixed width and a white fade overlay.
 */
using Microsoft.Maui.Controls.Xaml;
using Ixdalin.Mobile.Sdk.IotData.Enums;
using Ixdalin.Mobile.Sdk.IotData.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Helpers;
using static Ixdalin.Mobile.Sense.Utils.Fonts;
using SkiaSharp;
using SkiaSharp.Views.Maui;

namespace Ixdalin.Mobile.Sense.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SensorInfoStepsView : ContentView
    {
        /// <summary>
        /// Any new value, null included, only schedules a repaint; the paint handler reads the
        /// property again and draws nothing when it is null.
        /// </summary>
        public static readonly BindableProperty SensorInfoProperty = BindableProperty.Create(
            propertyName: nameof(SensorInfo),
            returnType: typeof(SensorInfo),
            declaringType: typeof(SensorInfoStepsView),
            propertyChanged: SensorInfoPropertyChanged,
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Font and layout sizes below are in view units; each use multiplies them by _scale to get
        /// surface pixels.
        /// </summary>
        private const int StepValueFontSize = 8;
        private const int StepValueTextFontSize = 10;

        private const int StepColorRectHeight = 8;
        private const int StepTextMargin = 8;
        private const int StepColorRectInfinityGradientWidth = 20;

        /// <summary>
        /// Total gap between neighbouring segments: each segment is inset by half of it on both
        /// sides.
        /// </summary>
        private const float StepsSpacing = 1.25f;
        private const int StepsMargin = 4;

        private SKPaint _stepValuePaint;
        private SKPaint _stepTextPaint;
        private SKPaint _stepRectPaint;
        private SKPaint _stepRectInfinityGradientPaint;

        /// <summary>
        /// _scale is surface pixels per view unit. _stepValueXSpacing is pixels per unit of sensor
        /// value, and _firstMargin is the sensor value mapped to x = 0 before the open-start offset
        /// is added; CalculateStepsWidths writes both.
        /// </summary>
        private float _scale = 0;
        private float _stepValueXSpacing = 0;
        private float _firstMargin = 0;

        /// <summary>
        /// These are set on each paint before CalculateStepsWidths runs, because it reads them; a
        /// step is open-ended when its outer margin has no value.
        /// </summary>
        private bool _isFirstInfinite = false;
        private bool _isLastInfinite = false;

        private SKCanvas _canvas;
        /// <summary>
        /// Last surface size seen; it starts at 0 by 0, so the first non-empty surface triggers the
        /// paint setup.
        /// </summary>
        private SKImageInfo _imageInfo;

        public SensorInfoStepsView()
        {
            InitializeComponent();
        }

        public SensorInfo SensorInfo
        {
            get => (SensorInfo?)GetValue(SensorInfoProperty);
            set => SetValue(SensorInfoProperty, value);
        }

        private static void SensorInfoPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is SensorInfoStepsView stepsView)
            {
                stepsView.Canvas.InvalidateSurface();
            }
        }

        private void Canvas_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            if (SensorInfo == null)
            {
                return;
            }

            // The paints hold scaled text sizes, so they are rebuilt only when the surface size
            // changes. Example: a 900 px surface on a view 300 units wide gives _scale 3, so the
            // 8-unit value font becomes 24 px.
            if (e.Info.Width != _imageInfo.Width || e.Info.Height != _imageInfo.Height)
            {
                _imageInfo = e.Info;

                _scale = (float)(Canvas.CanvasSize.Width / Width);

                SetupPaints();
            }

            _canvas = e.Surface.Canvas;
            _canvas.Clear(SKColors.Transparent);

            if (SensorInfo?.SensorInfoSteps != null && !SensorInfo.SensorInfoSteps.IsNullOrEmpty())
            {
                // The heights come from the first step only and are reused for every step; the
                // value text height plus a margin gives the bar's top y.
                var upperMarginBounds = GetTextBounds(SensorInfo.SensorInfoSteps.First().UpperMargin.ToString(), _stepValuePaint);
                var stepTextBounds = GetTextBounds(SensorInfo.SensorInfoSteps.First().Label, _stepTextPaint);

                var stepTextRectHeight = upperMarginBounds.Height + (StepsMargin * _scale);

                _isFirstInfinite = !SensorInfo.SensorInfoSteps.First().LowerMargin.HasValue;
                _isLastInfinite = !SensorInfo.SensorInfoSteps.Last().UpperMargin.HasValue;

                // Must come after the flag assignments above, since the widths of open-ended ends
                // depend on them.
                var stepsInfo = CalculateStepsWidths(SensorInfo.SensorInfoSteps);

                var xMove = 0f;
                var nextXMove = 0f;

                for (var x = 0; x < SensorInfo.SensorInfoSteps.Count; x++)
                {
                    // Every step must have a ColorType, because .Value throws otherwise; the text
                    // paint takes the segment colour so each label matches its bar.
                    var color = GetStepColor(stepsInfo[x].SensorInfoStep.ColorType.Value);
                    _stepRectPaint.Color = color;
                    _stepTextPaint.Color = color;

                    var upperMarginString = string.Empty;

                    // Each segment shows its lower bound, cut to an int, at its left edge; an
                    // open-ended first step has no lower bound and shows nothing there.
                    if (x != 0 || !_isFirstInfinite)
                    {
                        upperMarginString = ((int)stepsInfo[x].SensorInfoStep.LowerMargin.Value).ToString();
                    }

                    nextXMove = xMove + stepsInfo[x].Width;

                    // Left alignment for the first step keeps its value inside the canvas at x =
                    // 0; the other steps centre their value on the boundary.
                    _stepValuePaint.TextAlign = stepsInfo[x].ValueTextAlign;

                    _canvas.DrawText(upperMarginString, xMove, stepTextRectHeight - (StepsMargin * _scale), _stepValuePaint);

                    // The segment spans xMove to nextXMove, inset by half the spacing on each
                    // side.
                    _canvas.DrawRect(xMove + (StepsSpacing * _scale) / 2, stepTextRectHeight, nextXMove - xMove - (StepsSpacing * _scale), StepColorRectHeight * _scale, _stepRectPaint);

                    // A white-to-transparent overlay across the first 20 units fades out the open
                    // start of the bar.
                    if (x == 0 && _isFirstInfinite)
                    {
                        _stepRectInfinityGradientPaint.Shader = SKShader.CreateLinearGradient(new SKPoint(0, 0), new SKPoint(StepColorRectInfinityGradientWidth * _scale, 0), new[] { SKColors.White, SKColors.Transparent }, null, SKShaderTileMode.Repeat);

                        _canvas.DrawRect(xMove, stepTextRectHeight, StepColorRectInfinityGradientWidth * _scale, StepColorRectHeight * _scale, _stepRectInfinityGradientPaint);
                    }

                    // Mirrors the start fade at the right edge for an open-ended last step, fading
                    // from transparent to white.
                    if (x == SensorInfo.SensorInfoSteps.Count - 1 && _isLastInfinite)
                    {
                        _stepRectInfinityGradientPaint.Shader = SKShader.CreateLinearGradient(new SKPoint(_imageInfo.Width - StepColorRectInfinityGradientWidth * _scale, 0), new SKPoint(_imageInfo.Width, 0), new[] { SKColors.Transparent, SKColors.White }, null, SKShaderTileMode.Repeat);

                        _canvas.DrawRect(_imageInfo.Width - StepColorRectInfinityGradientWidth * _scale, stepTextRectHeight, StepColorRectInfinityGradientWidth * _scale, StepColorRectHeight * _scale, _stepRectInfinityGradientPaint);
                    }

                    // The label's baseline sits below the bar by StepsMargin plus one label
                    // height, horizontally near the middle of the segment.
                    _canvas.DrawText(stepsInfo[x].SensorInfoStep.Label, nextXMove - (nextXMove - xMove - (StepsSpacing * _scale)) / 2, stepTextRectHeight + (StepColorRectHeight + StepsMargin) * _scale + stepTextBounds.Height, _stepTextPaint);

                    xMove += stepsInfo[x].Width;
                }

                // Header at the top right: the last upper bound and the unit. A null UpperMargin
                // formats as an empty string, so bound 40 with unit "°C" reads "40 °C", and no
                // bound gives just "°C".
                if (!string.IsNullOrEmpty(SensorInfo.Unit) || SensorInfo.SensorInfoSteps.Last().UpperMargin.HasValue)
                {
                    var stepValueString = SensorInfo.SensorInfoSteps.Last().UpperMargin.ToString();
                    var unitString = SensorInfo.Unit;

                    string text;

                    if (!string.IsNullOrEmpty(stepValueString) && !string.IsNullOrEmpty(unitString))
                    {
                        text = stepValueString + " " + unitString;
                    }
                    else if (!string.IsNullOrEmpty(unitString))
                    {
                        text = unitString;
                    }
                    else
                    {
                        text = stepValueString;
                    }

                    // Right-aligned at the canvas width with its baseline at the text height, so
                    // the text sits in the top-right corner.
                    _stepValuePaint.TextAlign = SKTextAlign.Right;
                    var textBounds = GetTextBounds(text, _stepValuePaint);

                    _canvas.DrawText(text, _imageInfo.Width, textBounds.Height, _stepValuePaint);
                }
            }
        }

        /// <summary>
        /// Linear map from sensor value to pixels. Example: with _firstMargin 10 and 22 px per
        /// unit, value 20 maps to 220.
        /// </summary>
        private float CalculateXPosition(float value)
        {
            return (value - _firstMargin) * _stepValueXSpacing;
        }

        /// <summary>
        /// Works in two passes. First, each step's width comes from its value range, raised to at
        /// least its label width plus margin; then any difference between the total and the canvas
        /// width is taken out of the steps' slack. Example: a 300 px canvas, minimal widths 40, and
        /// steps (open..10), (10..20), (20..open). The ends get 40 each, 220 px cover values 10 to
        /// 20 at 22 px per unit, and the middle step runs from 40 to 260, giving widths 40, 220 and
        /// 40.
        /// </summary>
        private List<StepInfo> CalculateStepsWidths(List<SensorInfoStep> steps)
        {
            var result = new List<StepInfo>();

            foreach (var step in steps)
            {
                var textBounds = GetTextBounds(step.Label, _stepTextPaint);
                result.Add(new StepInfo() { SensorInfoStep = step, MinimalWidth = textBounds.Width + (StepTextMargin * _scale) });
            }

            // An open-ended end step takes exactly its minimal width; only the remaining width is
            // mapped to values.
            var firstGradientWidth = _isFirstInfinite ? result.First().MinimalWidth : 0;
            var lastGradientWidth = _isLastInfinite ? result.Last().MinimalWidth : 0;;

            var requestWidth = _imageInfo.Width - firstGradientWidth - lastGradientWidth;

            // The mapped range skips the open ends: it starts at the first step's upper bound when
            // the start is open, and ends at the last step's lower bound when the end is open.
            var firstMargin = _isFirstInfinite ? SensorInfo.SensorInfoSteps.First().UpperMargin.Value : SensorInfo.SensorInfoSteps.First().LowerMargin.Value;
            var lastMargin = _isLastInfinite ? SensorInfo.SensorInfoSteps.Last().LowerMargin.Value : SensorInfo.SensorInfoSteps.Last().UpperMargin.Value;
            _firstMargin = firstMargin;

            _stepValueXSpacing = requestWidth / (lastMargin - firstMargin);

            for (var x = 0; x < result.Count; x++)
            {
                var step = result[x].SensorInfoStep;
                float right, left;

                if (x == 0)
                {
                    left = 0;

                    // Positions are relative to firstMargin.
                    // CalculateXPosition subtracts firstMargin before scaling the value.
                    right = _isFirstInfinite ? firstGradientWidth : CalculateXPosition(step.UpperMargin.Value);

                    result[x].ValueTextAlign = SKTextAlign.Left;
                }
                else if (x == SensorInfo.SensorInfoSteps.Count - 1)
                {
                    if (_isLastInfinite)
                    {
                        left = _imageInfo.Width - lastGradientWidth;
                    }
                    else
                    {
                        // The left edge is the previous step's upper bound, so any gap between
                        // ranges goes to this step; the open start's fixed width is added as an
                        // offset.
                        var xMargin = step.LowerMargin.Value - result[x - 1].SensorInfoStep.UpperMargin.Value;

                        left = CalculateXPosition(step.LowerMargin.Value - xMargin) + (_isFirstInfinite ? firstGradientWidth : 0);
                    }

                    // The last step always reaches the canvas edge.
                    right = _imageInfo.Width;

                    result[x].ValueTextAlign = SKTextAlign.Center;
                }
                else
                {
                    var xMargin = step.LowerMargin.Value - result[x - 1].SensorInfoStep.UpperMargin.Value;

                    left = CalculateXPosition(step.LowerMargin.Value - xMargin) + (_isFirstInfinite ? firstGradientWidth : 0);

                    right = CalculateXPosition(step.UpperMargin.Value) + (_isFirstInfinite ? firstGradientWidth : 0);

                    result[x].ValueTextAlign = SKTextAlign.Center;
                }

                var requestRectWidth = right - left;

                // Only the width is kept, not the position: the paint loop places steps by adding
                // up widths.
                result[x].Width = requestRectWidth < result[x].MinimalWidth ? result[x].MinimalWidth : requestRectWidth;
            }

            var diffWidth = result.Sum(x => x.Width);

            // The absolute difference is taken from the widest steps first, each giving up at most
            // its width above minimal, and the loop stops once the difference is absorbed.
            // Example: a total of 320 on 300 px takes 20 from the widest step if it has that much
            // slack.
            var diffOffset = Math.Abs(_imageInfo.Width - diffWidth);
            if (diffOffset > 0)
            {
                foreach (var stepInfo in result.OrderByDescending(x => x.Width))
                {
                    var delta = stepInfo.Width - stepInfo.MinimalWidth;

                    if (delta > diffOffset)
                    {
                        stepInfo.Width -= diffOffset;

                        break;
                    }
                    else
                    {
                        stepInfo.Width -= delta;

                        diffOffset -= delta;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Value text uses the regular font in grey and labels use the semibold font; the rect and
        /// label colours are overwritten for each step.
        /// </summary>
        private void SetupPaints()
        {
            _stepValuePaint = new SKPaint
            {
                Color = SenseColors.TextDarkGrey.ToSKColor(),
                Style = SKPaintStyle.Fill,
                IsAntialias = true,
                TextAlign = SKTextAlign.Center,
                TextSize = StepValueFontSize * _scale,
                Typeface = SkiaSharpHelper.LoadTtfFont(EmbeddedResource.Regular),
            };

            _stepTextPaint = new SKPaint
            {
                Color = SKColors.White,
                Style = SKPaintStyle.Fill,
                IsAntialias = true,
                TextAlign = SKTextAlign.Center,
                TextSize = StepValueTextFontSize * _scale,
                Typeface = SkiaSharpHelper.LoadTtfFont(EmbeddedResource.SemiBold),
            };

            _stepRectPaint = new SKPaint()
            {
                Color = SKColors.White,
                Style = SKPaintStyle.Fill,
            };

            _stepRectInfinityGradientPaint = new SKPaint
            {
                Style = SKPaintStyle.Fill,
                IsAntialias = true
            };
        }

        /// <summary>
        /// Null or empty text, or a null paint, measures as an empty rect, so the blank first value
        /// string gives zero size.
        /// </summary>
        private SKRect GetTextBounds(string text, SKPaint paint)
        {
            if (string.IsNullOrEmpty(text) || paint == null)
            {
                return new SKRect(0, 0, 0, 0);
            }

            var bounds = new SKRect();
            paint.MeasureText(text, ref bounds);

            return bounds;
        }

        /// <summary>
        /// Unknown and any unlisted colour type both fall back to dark grey.
        /// </summary>
        private SKColor GetStepColor(SensorColorType color)
        {
            return color switch
            {
                SensorColorType.Normal => SenseColors.BlueForeground.ToSKColor(),
                SensorColorType.Medium => SenseColors.Orange.ToSKColor(),
                SensorColorType.High => SenseColors.ErrorTextRed.ToSKColor(),
                SensorColorType.Unknown => SenseColors.TextDarkGrey.ToSKColor(),
                _ => SenseColors.TextDarkGrey.ToSKColor(),
            };
        }
    }

    /// <summary>
    /// Layout result for one step, produced by CalculateStepsWidths and read by the paint loop.
    /// </summary>
    public class StepInfo
    {
        public SensorInfoStep SensorInfoStep { get; set; }
        public float Width { get; set; }
        public float MinimalWidth { get; set; }
        public SKTextAlign ValueTextAlign { get; set; }
    }
}
