using Prism.Ioc;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Managers;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using SkiaSharp.Views.Maui.Controls;

namespace Ixdalin.Mobile.Sense.Controls;

public partial class AnimatedArcValueView : ContentView
{
    private readonly IAssetsManager _assetsManager;

    public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(double), typeof(AnimatedArcValueView), propertyChanged: ValuePropertyChanged);
    public static readonly BindableProperty MaxValueProperty = BindableProperty.Create(nameof(MaxValue), typeof(double), typeof(AnimatedArcValueView), propertyChanged: MaxValuePropertyChanged);
    public static readonly BindableProperty ValueLimitProperty = BindableProperty.Create(nameof(ValueLimit), typeof(double), typeof(AnimatedArcValueView), propertyChanged: ValueLimitPropertyChanged);
    public static readonly BindableProperty LimitDescriptionProperty = BindableProperty.Create(nameof(LimitDescription), typeof(string), typeof(AnimatedArcValueView), string.Empty, propertyChanged: LimitDescriptionPropertyChanged);
    public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(AnimatedArcValueView), string.Empty, propertyChanged: TitlePropertyChanged);
    public static readonly BindableProperty IsErrorStateProperty = BindableProperty.Create(nameof(IsErrorState), typeof(bool), typeof(AnimatedArcValueView), propertyChanged: IsErrorStatePropertyChanged);
    public static readonly BindableProperty ShowValueLimitProperty = BindableProperty.Create(nameof(ShowValueLimit), typeof(bool), typeof(AnimatedArcValueView), propertyChanged: ShowValueLimitPropertyChanged);

    private static void ValuePropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        var animatedArcValueView = bindableObject as AnimatedArcValueView;
        if (animatedArcValueView is not null)
        {
            animatedArcValueView.MeasureTextsBounds();
            animatedArcValueView.Canvas.InvalidateSurface();
        }
    }

    private static void MaxValuePropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        var animatedArcValueView = bindableObject as AnimatedArcValueView;
        if (animatedArcValueView is not null)
        {
            animatedArcValueView.MeasureTextsBounds();
            animatedArcValueView.Canvas.InvalidateSurface();
        }
    }

    private static void ValueLimitPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        var animatedArcValueView = bindableObject as AnimatedArcValueView;
        if (animatedArcValueView is not null)
        {
            animatedArcValueView.MeasureTextsBounds();
            animatedArcValueView.Canvas.InvalidateSurface();
        }
    }

    private static void LimitDescriptionPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        var animatedArcValueView = bindableObject as AnimatedArcValueView;
        if (animatedArcValueView is not null)
        {
            animatedArcValueView.MeasureTextsBounds();
            animatedArcValueView.Canvas.InvalidateSurface();
        }
    }

    private static void TitlePropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        var animatedArcValueView = bindableObject as AnimatedArcValueView;
        if (animatedArcValueView is not null)
        {
            animatedArcValueView.MeasureTextsBounds();
            animatedArcValueView.Canvas.InvalidateSurface();
        }
    }

    private static void IsErrorStatePropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        var animatedArcValueView = bindableObject as AnimatedArcValueView;
        if (animatedArcValueView is not null)
        {
            // The error state changes colours and the value font size, so the paints are rebuilt
            // and not only re-measured.
            animatedArcValueView.SetupPaints();
            animatedArcValueView.Canvas.InvalidateSurface();
        }
    }

    private static void ShowValueLimitPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        var animatedArcValueView = bindableObject as AnimatedArcValueView;
        if (animatedArcValueView is not null)
        {
            animatedArcValueView.SetupPaints();
            animatedArcValueView.Canvas.InvalidateSurface();
        }
    }

    /// <summary>
    /// Value inside of arc shape
    /// </summary>
    public double Value
    {
        get => (double)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    /// <summary>
    /// Maximal value should be reached by the arc
    /// </summary>
    public double MaxValue
    {
        get => (double)GetValue(MaxValueProperty);
        set => SetValue(MaxValueProperty, value);
    }

    /// <summary>
    /// Optional value. Should be showed when there is for example a target humidity
    /// </summary>
    public double ValueLimit
    {
        get => (double)GetValue(ValueLimitProperty);
        set => SetValue(ValueLimitProperty, value);
    }

    /// <summary>
    /// Optional description of the limit value
    /// </summary>
    public string LimitDescription
    {
        get => (string)GetValue(LimitDescriptionProperty);
        set => SetValue(LimitDescriptionProperty, value);
    }

    /// <summary>
    /// Title or suggestion about the value
    /// </summary>
    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    /// <summary>
    /// If is in Error mode, turns color to red
    /// </summary>
    public bool IsErrorState
    {
        get => (bool)GetValue(IsErrorStateProperty);
        set => SetValue(IsErrorStateProperty, value);
    }

    /// <summary>
    /// If true shows value next to the value limit.
    /// </summary>
    public bool ShowValueLimit
    {
        get => (bool)GetValue(ShowValueLimitProperty);
        set => SetValue(ShowValueLimitProperty, value);
    }

    #region Arc attributes

    /// <summary>
    /// Angle in degree where circle should start
    /// </summary>
    private const int TrackStartAngle = 150;

    /// <summary>
    /// Sweep angle in degree to draw circle around
    /// </summary>
    private const int TrackSweepAngle = 240;

    /// <summary>
    /// Image width to track (track background) stroke width rate
    /// </summary>
    private const float TrackBackgroundStrokeWidthAspectRatio = 0.1304f;

    /// <summary>
    /// Image width to track (track value) stroke width rate
    /// </summary>
    private const float TrackValueStrokeWidthAspectRatio = 0.1015f;

    /// <summary>
    /// Image width to value limit line stroke width rate
    /// </summary>
    private const float ValueLimitLineStrokeWidthAspectRatio = 0.0145f;

    /// <summary>
    /// Image width to value (value) font size rate
    /// </summary>
    private const float ValueFontSizeAspectRatio = 0.2174f;

    /// <summary>
    /// Image width to small value font size rate
    /// </summary>
    private const float SmallValueFontSizeAspectRatio = 0.1449f;

    /// <summary>
    /// Image width to limit description font size rate
    /// </summary>
    private const float LimitDescriptionFontSizeAspectRatio = 0.087f;

    /// <summary>
    /// Image width to title font size rate
    /// </summary>
    private const float TitleFontSizeAspectRatio = 0.116f;

    /// <summary>
    /// Image width to spacing between value and value limit rate
    /// </summary>
    private const float ValueLimitSpacingAspectRatio = 0.0362f;

    /// <summary>
    /// Image width to spacing between limit and limit description text
    /// </summary>
    private const float ValueLimitDescriptionSpacingAspectRatio = 0.0145f;

    /// <summary>
    /// Current animation value from 0 to MaxValue
    /// </summary>
    private float _currentAnimationValue = 0;

    /// <summary>
    /// Current animation opacity from 0 to 1
    /// </summary>
    private float _currentAnimationOpacity = 0;

    /// <summary>
    /// X position where is center of the image
    /// </summary>
    private float _middleX;

    /// <summary>
    /// Y position where is center of the image
    /// </summary>
    private float _middleY;

    /// <summary>
    /// Half of the stroke width
    /// </summary>
    private float _trackBackgroundStrokeHalfWidth;

    /// <summary>
    /// Value limit spacing
    /// </summary>
    private float _valueLimitSpacing;

    /// <summary>
    /// Arc background color
    /// </summary>
    private SKColor _trackBackgroundColor = SenseColors.ArcValueTrackBackground.ToSKColor();

    /// <summary>
    /// Arc background shadow color
    /// </summary>
    private SKColor _trackBackgroundShadowColor = SenseColors.ArcValueTrackBackgroundShadow.ToSKColor();

    /// <summary>
    /// Arc value color
    /// </summary>
    private SKColor _valueColor = SenseColors.BlueForeground.ToSKColor();

    /// <summary>
    /// Value limit color
    /// </summary>
    private SKColor _valueLimitColor = SenseColors.ArcControlValueLimitLightGrey.ToSKColor();

    /// <summary>
    /// Limit description color
    /// </summary>
    private SKColor _limitDescriptionColor = SenseColors.ArcControlValueLimitLightGrey.ToSKColor();

    /// <summary>
    /// Title color
    /// </summary>
    private SKColor _titleColor = SenseColors.TextDarkGrey.ToSKColor();

    /// <summary>
    /// Error state color
    /// </summary>
    private SKColor _errorsStateColor = SenseColors.ErrorTextRed.ToSKColor();

    /// <summary>
    /// Stroke width of the arc background
    /// </summary>
    private float _trackBackgroundStrokeWidth;

    /// <summary>
    /// Paint for the arc background
    /// </summary>
    private SKPaint _trackBackgroundPaint;

    /// <summary>
    /// Paint for the arc background shadow
    /// </summary>
    private SKPaint _trackBackgroundShadowPaint;

    /// <summary>
    /// Paint for the track value
    /// </summary>
    private SKPaint _trackValuePaint;

    /// <summary>
    /// Paint for the value
    /// </summary>
    private SKPaint _valuePaint;

    /// <summary>
    /// Paint for the value limit
    /// </summary>
    private SKPaint _valueLimitPaint;

    /// <summary>
    /// Paint for the value limit line
    /// </summary>
    private SKPaint _valueLimitLinePaint;

    /// <summary>
    /// Paint for the limit description
    /// </summary>
    private SKPaint _limitDescriptionPaint;

    /// <summary>
    /// Paint for the title
    /// </summary>
    private SKPaint _titlePaint;

    /// <summary>
    /// Canvas image info
    /// </summary>
    private SKImageInfo _imageInfo;

    /// <summary>
    /// Value limit bounds
    /// </summary>
    private SKRect _valueLimitBounds;

    /// <summary>
    /// Value bounds
    /// </summary>
    private SKRect _valueBounds;

    /// <summary>
    /// Limit description bounds
    /// </summary>
    private SKRect _limitDescriptionBounds;

    /// <summary>
    /// Title bounds
    /// </summary>
    private SKRect _titleBounds;

    #endregion

    public AnimatedArcValueView()
    {
        InitializeComponent();

        // The assets manager is resolved from the Prism container at construction, so the
        // container has to be initialised before this view is created.
        _assetsManager = (IAssetsManager)ContainerLocator.Container.Resolve(typeof(IAssetsManager));
    }

    private void Canvas_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
    {
        // Sizes, stroke widths and paints are recomputed only when the canvas size changes. Every
        // measure is a ratio of the width, so a resize makes all cached paints and bounds stale.
        if (e.Info.Width != _imageInfo.Width || e.Info.Height != _imageInfo.Height)
        {
            _imageInfo = e.Info;
            _middleX = _imageInfo.Width / 2;
            _middleY = _imageInfo.Height / 2;
            _trackBackgroundStrokeWidth = _imageInfo.Width * TrackBackgroundStrokeWidthAspectRatio;
            _trackBackgroundStrokeHalfWidth = _trackBackgroundStrokeWidth / 2;
            _valueLimitSpacing = _imageInfo.Width * ValueLimitSpacingAspectRatio;

            // Paints are built after the size fields are set because their stroke widths and text
            // sizes read _imageInfo.Width and _trackBackgroundStrokeWidth.
            SetupPaints();
        }

        var canvas = e.Surface.Canvas;

        canvas.Clear(SKColors.Transparent);

        // draw track background and shadow
        using (var path = new SKPath())
        {
            // The bounding rect is inset by half the stroke width so the thick stroke, which is
            // centred on the path, stays inside the canvas.
            path.AddArc(new SKRect(
                0 + _trackBackgroundStrokeHalfWidth,
                0 + _trackBackgroundStrokeHalfWidth,
                _imageInfo.Width - _trackBackgroundStrokeHalfWidth,
                _imageInfo.Height - _trackBackgroundStrokeHalfWidth),
                TrackStartAngle,
                TrackSweepAngle);

            // The background paint uses the shadow colour and the blurred paint uses the
            // background colour. The blurred stroke is drawn on top of the solid one.
            canvas.DrawPath(path, _trackBackgroundPaint);
            canvas.DrawPath(path, _trackBackgroundShadowPaint);
        }

        //draw track value
        using (var path = new SKPath())
        {
            // Default sweep of 1° for the empty state, so the round cap draws a visible dot
            // instead of nothing.
            var currentTrackSweepAngle = 1f;
            if (_currentAnimationValue > 0)
            {
                // Fraction of MaxValue mapped onto the 240° track: with MaxValue 100 and an
                // animation value of 50 the sweep is 120°. When the animation value is zero or
                // below, the sweep stays at the 1° default set above, so a round-capped dot still
                // marks the start.
                currentTrackSweepAngle = (float)(_currentAnimationValue * TrackSweepAngle / MaxValue);
            }

            // The animation value can go past MaxValue, so the sweep is capped to the full track
            // length.
            if (currentTrackSweepAngle > TrackSweepAngle)
            {
                currentTrackSweepAngle = TrackSweepAngle;
            }

            path.AddArc(new SKRect(
                0 + _trackBackgroundStrokeHalfWidth,
                0 + _trackBackgroundStrokeHalfWidth,
                _imageInfo.Width - _trackBackgroundStrokeHalfWidth,
                _imageInfo.Height - _trackBackgroundStrokeHalfWidth),
                TrackStartAngle,
                currentTrackSweepAngle);

            canvas.DrawPath(path, _trackValuePaint);
        }

        // draw value and limit value texts
        if (ShowValueLimit)
        {
            // Text colours are set on every frame from the animation opacity. 255 * 0.5 gives an
            // alpha of 127.
            _valueLimitPaint.Color = _valueLimitColor.WithAlpha((byte)(255 * _currentAnimationOpacity));
            _valueLimitLinePaint.Color = _valueLimitColor.WithAlpha((byte)(255 * _currentAnimationOpacity));
            _valuePaint.Color = (IsErrorState ? _errorsStateColor : _valueColor).WithAlpha((byte)(255 * _currentAnimationOpacity));

            // The limit, the spacing and the value form one row centred horizontally. originX is
            // its left edge and the value is right-aligned to the row's right edge.
            var valuesRowWithSpacingWidth = _valueLimitBounds.Width + _valueLimitSpacing + _valueBounds.Width;
            var originX = (_imageInfo.Width - valuesRowWithSpacingWidth) / 2;

            canvas.DrawText(ValueLimit.ToString(), originX, _middleY, _valueLimitPaint);
            // Diagonal line from the baseline at the left of the limit text up to its top right,
            // which strikes the limit through.
            canvas.DrawLine(originX, _middleY, originX + _valueLimitBounds.Width, _middleY - _valueLimitBounds.Height, _valueLimitLinePaint);
            // This text is formatted with "0.##" while its width is measured from
            // Value.ToString(), so the measured width can differ from the drawn one.
            canvas.DrawText(Value.ToString("0.##"), (_imageInfo.Width + valuesRowWithSpacingWidth) / 2 - _valueBounds.Width, _middleY, _valuePaint);
        }
        else
        {
            _valuePaint.Color = (IsErrorState ? _errorsStateColor : _valueColor).WithAlpha((byte)(255 * _currentAnimationOpacity));
            // Without a limit, the value is centred on _middleX because its paint then uses
            // SKTextAlign.Center. The baseline sits at the vertical middle.
            canvas.DrawText(Value.ToString("0.##"), _middleX, _middleY, _valuePaint);
        }

        // draw texts at the bottom
        _limitDescriptionPaint.Color = _limitDescriptionColor.WithAlpha((byte)(255 * _currentAnimationOpacity));
        // The description baseline sits one text height plus a width-based spacing below the value
        // baseline.
        canvas.DrawText(LimitDescription ?? string.Empty, _middleX, _middleY + _limitDescriptionBounds.Height + _imageInfo.Width * ValueLimitDescriptionSpacingAspectRatio, _limitDescriptionPaint);
        // The title is placed from the bottom edge, raised by its own height and by three quarters
        // of the track stroke width.
        canvas.DrawText(Title ?? string.Empty, _middleX, _imageInfo.Height - _titleBounds.Height - _trackBackgroundStrokeWidth * 0.75f, _titlePaint);
    }

    /// <summary>
    /// Builds every paint from the current size and state, then measures the texts again, since
    /// bounds depend on text size and typeface. Called on a size change, on IsErrorState and on
    /// ShowValueLimit, because those two change the colour, the alignment and the font size.
    /// </summary>
    private void SetupPaints()
    {
        _trackBackgroundPaint = new SKPaint
        {
            Color = _trackBackgroundShadowColor,
            Style = SKPaintStyle.Stroke,
            IsAntialias = true,
            StrokeWidth = _trackBackgroundStrokeWidth,
            StrokeCap = SKStrokeCap.Round
        };

        _trackBackgroundShadowPaint = new SKPaint
        {
            Color = _trackBackgroundColor,
            Style = SKPaintStyle.Stroke,
            IsAntialias = true,
            StrokeWidth = _trackBackgroundStrokeWidth,
            StrokeCap = SKStrokeCap.Round,
            MaskFilter = SKMaskFilter.CreateBlur(SKBlurStyle.Normal, _trackBackgroundStrokeWidth / 8)
        };

        _trackValuePaint = new SKPaint
        {
            Color = IsErrorState ? _errorsStateColor : _valueColor,
            Style = SKPaintStyle.Stroke,
            IsAntialias = true,
            StrokeWidth = _imageInfo.Width * TrackValueStrokeWidthAspectRatio,
            StrokeCap = SKStrokeCap.Round
        };

        // The value is left-aligned when it sits in a row beside the limit and centred when it
        // stands alone. It switches to the smaller font only when both the error state and the
        // limit are shown.
        _valuePaint = new SKPaint
        {
            Color = (IsErrorState ? _errorsStateColor : _valueColor).WithAlpha((byte)(255 * (1 - _currentAnimationOpacity))),
            Style = SKPaintStyle.Fill,
            IsAntialias = true,
            TextAlign = ShowValueLimit ? SKTextAlign.Left : SKTextAlign.Center,
            TextSize = _imageInfo.Width * (IsErrorState && ShowValueLimit ? SmallValueFontSizeAspectRatio : ValueFontSizeAspectRatio),
            Typeface = _assetsManager.GetSansProBoldSkTypeface()
        };

        _valueLimitPaint = new SKPaint
        {
            Color = _valueLimitColor.WithAlpha((byte)(255 * (1 - _currentAnimationOpacity))),
            Style = SKPaintStyle.Fill,
            IsAntialias = true,
            TextAlign = SKTextAlign.Left,
            TextSize = _imageInfo.Width * ValueFontSizeAspectRatio,
            Typeface = _assetsManager.GetSansProBoldSkTypeface()
        };

        _valueLimitLinePaint = new SKPaint
        {
            Color = _valueLimitColor.WithAlpha((byte)(255 * (1 - _currentAnimationOpacity))),
            Style = SKPaintStyle.Stroke,
            IsAntialias = true,
            StrokeWidth = _imageInfo.Width * ValueLimitLineStrokeWidthAspectRatio,
            StrokeCap = SKStrokeCap.Round
        };

        _limitDescriptionPaint = new SKPaint
        {
            Color = _limitDescriptionColor.WithAlpha((byte)(255 * (1 - _currentAnimationOpacity))),
            Style = SKPaintStyle.Fill,
            IsAntialias = true,
            TextAlign = SKTextAlign.Center,
            TextSize = _imageInfo.Width * LimitDescriptionFontSizeAspectRatio,
            Typeface = _assetsManager.GetSansProSemiBoldSkTypeface()
        };

        _titlePaint = new SKPaint
        {
            Color = _titleColor,
            Style = SKPaintStyle.Fill,
            IsAntialias = true,
            TextAlign = SKTextAlign.Center,
            TextSize = _imageInfo.Width * TitleFontSizeAspectRatio,
            Typeface = _assetsManager.GetSansProSemiBoldSkTypeface()
        };

        MeasureTextsBounds();
    }

    /// <summary>
    /// Bounds are cached so that PaintSurface does not measure on every frame. Called from the
    /// property-changed handlers, which can run before the first paint. At that point the paints
    /// are null and GetTextBounds returns empty rects.
    /// </summary>
    private void MeasureTextsBounds()
    {
        _valueBounds = GetTextBounds(Value.ToString(), _valuePaint);
        _valueLimitBounds = GetTextBounds(ValueLimit.ToString(), _valueLimitPaint);
        _limitDescriptionBounds = GetTextBounds(LimitDescription, _limitDescriptionPaint);
        _titleBounds = GetTextBounds(Title, _titlePaint);
    }

    private SKRect GetTextBounds(string text, SKPaint paint)
    {
        // A null or empty string, or a paint not created yet, gives an empty rect, so layout
        // treats the text as zero-sized.
        if (string.IsNullOrEmpty(text) || paint is null)
        {
            return default;
        }

        var bounds = default(SKRect);
        paint.MeasureText(text, ref bounds);

        return bounds;
    }

    /// <summary>
    /// Runs animationDuration + 1 steps, each about one delay plus one redraw. Every step adds
    /// Value / animationDuration to the current animation value, which starts from zero on every
    /// run. The opacity goes linearly from 0 to 1.
    /// </summary>
    public async Task RunAnimationLoop(int animationDuration = 50)
    {
        _currentAnimationValue = 0;
        for (var i = 0; i <= animationDuration; i++)
        {
            // When animationDuration is zero, the integer division by zero in the opacity
            // expression throws. The value step itself would become infinite or NaN.
            await SetAnimationValuesAsync(_currentAnimationValue + (float)(Value / animationDuration), i * 1f / animationDuration);
        }

        // The last step sets the exact final value and full opacity, so the arc ends on Value
        // however the earlier steps added up.
        await SetAnimationValuesAsync((float)Value, 1f);
    }

    private async Task SetAnimationValuesAsync(float currentAnimationValue, float currentAnimationOpacity)
    {
        // The delay yields between frames so each invalidation can be drawn. Its real length
        // depends on the timer resolution and is usually longer than one millisecond.
        await Task.Delay(1);

        _currentAnimationValue = currentAnimationValue;
        _currentAnimationOpacity = currentAnimationOpacity;

        Canvas.InvalidateSurface();
    }
}
