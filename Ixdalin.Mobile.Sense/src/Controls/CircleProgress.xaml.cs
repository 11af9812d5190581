/*
 * Draws a circular progress ring with SkiaSharp: a faint full circle outline, with a white
 * round-capped arc over it whose sweep is Progress out of MaxProgress, starting at the top.
 * Changing either bindable property invalidates the canvas surface so it repaints. The two paints
 * are built once in the constructor, and their stroke widths are rescaled on every paint.
 */
using Microsoft.Maui.Controls.Xaml;
using Ixdalin.Mobile.Sense.Constants;
using SkiaSharp;
using SkiaSharp.Views.Maui;

namespace Ixdalin.Mobile.Sense.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CircleProgress
    {
        private const int CircleOutlineStrokeWidth = 3;
        /// <summary>
        /// Skia measures angles clockwise from the 3 o'clock position, so -90 degrees starts the
        /// arc at 12 o'clock.
        /// </summary>
        private const float startAngle = -90F;
        
        private SKPaint _circleOutlineBackgroundPaint;
        private SKPaint _circleProgressPaint;

        /// <summary>
        /// Ratio of canvas pixels to the view's device-independent width, recomputed on each paint.
        /// </summary>
        private float _scale;
        private SKImageInfo _imageInfo;

        public static readonly BindableProperty ProgressProperty = BindableProperty.Create(
        nameof(Progress),
        typeof(int),
        typeof(CircleProgress),
        default,
        BindingMode.TwoWay,
        propertyChanged: ProgressPropertyChanged);

        public static readonly BindableProperty MaxProgressProperty = BindableProperty.Create(
        nameof(MaxProgress),
        typeof(int),
        typeof(CircleProgress),
        default,
        BindingMode.TwoWay,
        propertyChanged: MaxProgressPropertyPropertyChanged);

        public CircleProgress()
        {
            InitializeComponent();

            _circleOutlineBackgroundPaint = new SKPaint
            {
                Color = SenseColors.TransparentWhite.ToSKColor(),
                IsAntialias = true,
                Style = SKPaintStyle.Stroke,
                StrokeWidth = CircleOutlineStrokeWidth
            };

            _circleProgressPaint = new SKPaint
            {
                Color = SKColors.White,
                IsAntialias = true,
                Style = SKPaintStyle.Stroke,
                StrokeCap = SKStrokeCap.Round,
                StrokeWidth = CircleOutlineStrokeWidth
            };
        }

        public int Progress
        {
            get { return (int)GetValue(ProgressProperty); }
            set { SetValue(ProgressProperty, value); }
        }

        public int MaxProgress
        {
            get { return (int)GetValue(MaxProgressProperty); }
            set { SetValue(MaxProgressProperty, value); }
        }

        private static void ProgressPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is CircleProgress view)
            {
                view.Canvas.InvalidateSurface();
            }
        }

        private static void MaxProgressPropertyPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is CircleProgress view)
            {
                view.Canvas.InvalidateSurface();
            }
        }

        private void OnCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            _imageInfo = e.Info;
            var surface = e.Surface;
            var canvas = surface.Canvas;

            canvas.Clear(SKColors.Transparent);
            // For example, a 300 px canvas in a 100-unit-wide view gives a scale of 3, so the
            // 3-unit stroke is drawn 9 px wide.
            _scale = (float)(Canvas.CanvasSize.Width / Width);
            _circleOutlineBackgroundPaint.StrokeWidth = CircleOutlineStrokeWidth * _scale;
            _circleProgressPaint.StrokeWidth = CircleOutlineStrokeWidth * _scale;

            // Insets the oval by 3 units on every side, so the stroke, which straddles the oval's
            // edge, stays inside the canvas.
            var rect = new SKRect(3 * _scale, 3 * _scale, _imageInfo.Width - (3 * _scale), _imageInfo.Height - (3 * _scale));
            canvas.DrawOval(rect, _circleOutlineBackgroundPaint);

            // The product and division are integer math and truncate before the float conversion:
            // 1 of 7 gives 360 / 7 = 51 degrees. A MaxProgress of zero or less draws no arc and
            // avoids dividing by zero.
            float angle = MaxProgress > 0 ? Progress * 360 / MaxProgress : 0;

            using (var progressPath = new SKPath())
            {
                // Sweeps clockwise from the top by angle degrees along the same rectangle as the
                // outline.
                progressPath.AddArc(rect, startAngle, angle);
                canvas.DrawPath(progressPath, _circleProgressPaint);
            }
        }
    }
}
