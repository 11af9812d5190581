/*
 * Wraps a SkiaSharp Lottie view, AnimationView, built by the XAML, behind three bindable
 * properties. Setting Source, RepeatCount or Progress runs a static change callback that copies
 * the value into the inner view, turning Progress from a fraction into a time. Changes on the
 * inner view travel back out only through the OnAnimationComplete and OnProgressChanged actions,
 * with progress turned back into a fraction.
 */
using System.ComponentModel;
using SkiaSharp.Extended.UI.Controls;

namespace Ixdalin.Mobile.Sense.Controls.LottieAnimation;

public partial class IxdalinAnimationView : ContentView
{
    public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(SourceProperty), typeof(string), typeof(IxdalinAnimationView), string.Empty, BindingMode.OneWay, propertyChanged: SourcePropertyChanged);

    public static readonly BindableProperty RepeatCountProperty = BindableProperty.Create(nameof(RepeatCountProperty), typeof(int), typeof(IxdalinAnimationView), 0, BindingMode.TwoWay, propertyChanged: RepeatCountPropertyChanged);

    public static readonly BindableProperty ProgressProperty = BindableProperty.Create(nameof(ProgressProperty), typeof(float), typeof(IxdalinAnimationView), default(float), BindingMode.TwoWay, propertyChanged: ProgressPropertyChanged);

    public string Source
    {
        get => (string)GetValue(SourceProperty);
        set => SetValue(SourceProperty, value);
    }

    public int RepeatCount
    {
        get => (int)GetValue(RepeatCountProperty);
        set => SetValue(RepeatCountProperty, value);
    }

    public float Progress
    {
        get => (float)GetValue(ProgressProperty);
        set => SetValue(ProgressProperty, value);
    }

    public Action? OnAnimationComplete { get; set; }

    public Action<double>? OnProgressChanged { get; set; }

    public IxdalinAnimationView()
    {
        this.InitializeComponent();
        // Subscribed after InitializeComponent because AnimationView only exists once the XAML has
        // loaded.
        AnimationView.PropertyChanged += AnimationView_PropertyChanged;
    }

    private void AnimationView_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (sender is not SKLottieView animationView)
        {
            return;
        }

        // Both checks are separate ifs that match on the property name string, so a single
        // notification triggers at most one of them.
        if(e.PropertyName == "IsComplete")
        {
            OnAnimationComplete?.Invoke();
        }

        if (e.PropertyName == "Progress")
        {
            // Dividing played time by total time gives a fraction, so 1 s played of a 4 s
            // animation yields 0.25.
            double progressPercentage = animationView.Progress / animationView.Duration;
            OnProgressChanged?.Invoke(progressPercentage);
        }
    }

    private static void SourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // A null value fails the string pattern, so the previous animation stays loaded.
        if (bindable is IxdalinAnimationView ixdalinAnimationView && newValue is string source)
        {
            ixdalinAnimationView.AnimationView.Source = new SKFileLottieImageSource
            {
                File = source
            };
        }
    }

    private static void RepeatCountPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is IxdalinAnimationView ixdalinAnimationView && newValue is int repeatCount)
        {
            ixdalinAnimationView.AnimationView.RepeatCount = repeatCount;
        }
    }

    private static void ProgressPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is IxdalinAnimationView ixdalinAnimationView && newValue is float progress)
        {
            // Scales the fraction back to a time, so 0.25 of a 4 s duration seeks to 1 s.
            var progressMs = ixdalinAnimationView.AnimationView.Duration * (double)progress;
            ixdalinAnimationView.AnimationView.Progress = progressMs;
        }
    }
}
