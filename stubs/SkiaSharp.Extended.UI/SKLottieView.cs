// Stand-in for SkiaSharp.Extended.UI: the view that plays a Lottie animation; nothing is drawn here, it keeps its properties and runs to completion.
using Microsoft.Maui.Controls;

namespace SkiaSharp.Extended.UI.Controls;

public class SKLottieView : View
{
    public static readonly BindableProperty SourceProperty =
        BindableProperty.Create(nameof(Source), typeof(SKLottieImageSource), typeof(SKLottieView), propertyChanged: OnAnimationChanged);

    public static readonly BindableProperty RepeatCountProperty =
        BindableProperty.Create(nameof(RepeatCount), typeof(int), typeof(SKLottieView), 0, propertyChanged: OnAnimationChanged);

    public static readonly BindableProperty IsAnimationEnabledProperty =
        BindableProperty.Create(nameof(IsAnimationEnabled), typeof(bool), typeof(SKLottieView), true, propertyChanged: OnAnimationChanged);

    public static readonly BindableProperty ProgressProperty =
        BindableProperty.Create(nameof(Progress), typeof(TimeSpan), typeof(SKLottieView), TimeSpan.Zero, BindingMode.TwoWay);

    private static readonly BindablePropertyKey DurationPropertyKey =
        BindableProperty.CreateReadOnly(nameof(Duration), typeof(TimeSpan), typeof(SKLottieView), TimeSpan.Zero);

    public static readonly BindableProperty DurationProperty = DurationPropertyKey.BindableProperty;

    private static readonly BindablePropertyKey IsCompletePropertyKey =
        BindableProperty.CreateReadOnly(nameof(IsComplete), typeof(bool), typeof(SKLottieView), false);

    public static readonly BindableProperty IsCompleteProperty = IsCompletePropertyKey.BindableProperty;

    public SKLottieImageSource? Source
    {
        get => (SKLottieImageSource?)GetValue(SourceProperty);
        set => SetValue(SourceProperty, value);
    }

    /// <summary>How often the animation plays again after the first time; -1 repeats it for ever.</summary>
    public int RepeatCount
    {
        get => (int)GetValue(RepeatCountProperty);
        set => SetValue(RepeatCountProperty, value);
    }

    public bool IsAnimationEnabled
    {
        get => (bool)GetValue(IsAnimationEnabledProperty);
        set => SetValue(IsAnimationEnabledProperty, value);
    }

    public TimeSpan Progress
    {
        get => (TimeSpan)GetValue(ProgressProperty);
        set => SetValue(ProgressProperty, value);
    }

    public TimeSpan Duration => (TimeSpan)GetValue(DurationProperty);

    public bool IsComplete => (bool)GetValue(IsCompleteProperty);

    /// <summary>
    /// Loads the source and plays it at once: a finite animation ends at its last frame and is complete,
    /// one that repeats for ever (or is not enabled) stays at its start. A source that cannot be read has no length.
    /// </summary>
    private void Play()
    {
        SetValue(IsCompletePropertyKey, false);
        Progress = TimeSpan.Zero;
        if (Source is null)
        {
            SetValue(DurationPropertyKey, TimeSpan.Zero);
            return;
        }

        try
        {
            SetValue(DurationPropertyKey, Source.LoadDuration());
        }
        catch (Exception exception) when (exception is IOException or UnauthorizedAccessException or System.Text.Json.JsonException or KeyNotFoundException or InvalidOperationException)
        {
            SetValue(DurationPropertyKey, TimeSpan.Zero);
            return;
        }

        if (IsAnimationEnabled && RepeatCount >= 0)
        {
            Progress = Duration;
            SetValue(IsCompletePropertyKey, true);
        }
    }

    private static void OnAnimationChanged(BindableObject bindable, object oldValue, object newValue) =>
        ((SKLottieView)bindable).Play();
}
