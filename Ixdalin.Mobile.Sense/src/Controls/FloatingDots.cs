/*
 * Floating dots drift across the view as a background effect. StartDotsAnimation fills
 * DotsContainer with invisible dot images at random window positions, then gives each a random
 * scale, opacity and drift target. A repeating 17-second named animation picks new opacity and
 * drift targets at the end of each cycle. StopDotsAnimation ends that cycle by its name.
 */
namespace Ixdalin.Mobile.Sense.Controls;

using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using System.Linq;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class FloatingDots : ContentView
{
    private readonly Animation _animation = new ();
    private readonly Random _random = new ();
    private const string DotsAnimation = "dots_animation";
    private const uint AnimationLengthInMs = 17000;
    private const int MaxDots = 35;
    private const int MaxOverflowInPx = 75;
    private const int MinScalingDurationInMs = 2000;
    private const int MaxScalingDurationInMs = 5000;
    private const float MinScalingDifference = 0.5f;
    private const float MaxScalingDifference = 1.2f;

    public FloatingDots()
    {
        InitializeComponent();
    }

    private void InitDots(int maxDots)
    {
        // Returns early when dots already exist, so calling StartDotsAnimation again reuses the
        // same dots instead of adding another 35.
        if (DotsContainer.Children.Any())
        {
            return;
        }

        for (int index = 0; index < maxDots; index++)
        {
            var dotImage = new Image
            {
                Source = "dot_6x6.png", 
                TranslationX = _random.Next(0, (int)Application.Current.MainPage.Window.Width),
                TranslationY = _random.Next(0, (int)Application.Current.MainPage.Window.Height),
                Opacity = 0,
            };

            DotsContainer.Children.Add(dotImage);
        }
    }

    private void AnimateDots()
    {
       for (int i = 0; i < DotsContainer.Children.Count; i++)
        {
            var child = (Image)DotsContainer.Children.ElementAt(i);
            // Scale comes from 0.5 to 1.2 and duration from 2000 to 4999 ms, since Random.Next
            // excludes its upper bound.
            child.ScaleTo(RandomNumberBetween(MinScalingDifference, MaxScalingDifference), (uint)_random.Next(MinScalingDurationInMs, MaxScalingDurationInMs));
            child.FadeTo(_random.NextDouble(), (uint)_random.Next(MinScalingDurationInMs, MaxScalingDurationInMs), Easing.CubicInOut);
            // For a window 400 wide, X lands from 0 up to 474. Y lands from -150 up to the window
            // height minus 76.
            child.TranslateTo(_random.Next((int)-MaxOverflowInPx, (int)Application.Current.MainPage.Window.Width) + MaxOverflowInPx, _random.Next((int)-MaxOverflowInPx, (int)Application.Current.MainPage.Window.Height) - MaxOverflowInPx, AnimationLengthInMs, Easing.Linear);
        }

        // Repeat returns true, so finished runs at the end of every 17 s cycle. Each drift also
        // lasts 17 s, so dots reach their targets as new ones are set.
        _animation.Commit(
            this,
            DotsAnimation,
            rate: AnimationLengthInMs,
            length: AnimationLengthInMs,
            easing: Easing.Linear,
            finished: (v, c) =>
            {
                for (int i = 0; i < DotsContainer.Children.Count; i++)
                {
                    var child = (Image)DotsContainer.Children.ElementAt(i);
                    // Later cycles refresh only fade and drift; scale keeps its first random
                    // value.
                    child.FadeTo(_random.NextDouble(), (uint)_random.Next(MinScalingDurationInMs, MaxScalingDurationInMs), Easing.CubicInOut);
                    child.TranslateTo(_random.Next((int)-MaxOverflowInPx, (int)Application.Current.MainPage.Window.Width) + MaxOverflowInPx, _random.Next((int)-MaxOverflowInPx, (int)Application.Current.MainPage.Window.Height) - MaxOverflowInPx, length: AnimationLengthInMs, easing: Easing.Linear);
                }
            },
            repeat: () => true);
    }

    public void StartDotsAnimation()
    {
        InitDots(MaxDots);
        AnimateDots();
    }

    public void StopDotsAnimation()
    {
        this.AbortAnimation(DotsAnimation);
    }

    private double RandomNumberBetween(double minValue, double maxValue)
    {
        double next = _random.NextDouble();
        // Maps NextDouble linearly onto the range; 0.5 with bounds 0.5 and 1.2 gives 0.85.
        return minValue + (next * (maxValue - minValue));
    }
}
