/*
 * Draws a two-thumb range picker on a SkiaSharp canvas and moves its thumbs by touch. Each paint
 * lays out the track and stores its pixel start and width, which the touch handler uses to turn a
 * finger position into an index into Values; thumbs hold values, not indexes, so positions are
 * found again through IndexOf each time. Press, move and release all go through MoveThumb, and a
 * release or cancel passes the final pair to ReleasedCommand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Effects;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using SkiaSharp.Views.Maui.Controls;

namespace Ixdalin.Mobile.Sense.Controls;

/// <summary>
/// A slider with two thumbs that pick a range out of an ordered list of values. The thumbs keep at
/// least ThumbsMinimalSpacing values between them; when a thumb is let go the range goes to the
/// released command.
/// </summary>
public class RangeSlider : ContentView
{
    /// <summary>
    /// Track and thumb sizes are in canvas pixels; ThumbRadius also sets the track inset (28) and
    /// the label font size (14).
    /// </summary>
    private const float TrackHeight = 4;
    private const float ThumbRadius = 14;

    public static readonly BindableProperty ValuesProperty = BindableProperty.Create(nameof(Values), typeof(IList), typeof(RangeSlider), propertyChanged: Invalidate);
    public static readonly BindableProperty ThumbsProperty = BindableProperty.Create(nameof(Thumbs), typeof(RangeSliderThumbs), typeof(RangeSlider), propertyChanged: Invalidate);
    public static readonly BindableProperty SegmentsProperty = BindableProperty.Create(nameof(Segments), typeof(RangeSliderSegments), typeof(RangeSlider), propertyChanged: Invalidate);
    /// <summary>
    /// Default 1 keeps at least one step between the thumbs; it has no repaint callback and takes
    /// effect on the next move.
    /// </summary>
    public static readonly BindableProperty ThumbsMinimalSpacingProperty = BindableProperty.Create(nameof(ThumbsMinimalSpacing), typeof(int), typeof(RangeSlider), 1);
    public static readonly BindableProperty ValueTypeProperty = BindableProperty.Create(nameof(ValueType), typeof(Type), typeof(RangeSlider));
    public static readonly BindableProperty FormatProperty = BindableProperty.Create(nameof(Format), typeof(string), typeof(RangeSlider), propertyChanged: Invalidate);
    public static readonly BindableProperty ActualMaxValueProperty = BindableProperty.Create(nameof(ActualMaxValue), typeof(object), typeof(RangeSlider));
    public static readonly BindableProperty LeftIconSourceProperty = BindableProperty.Create(nameof(LeftIconSource), typeof(string), typeof(RangeSlider));
    public static readonly BindableProperty RightTextProperty = BindableProperty.Create(nameof(RightText), typeof(string), typeof(RangeSlider));
    public static readonly BindableProperty IsMovingProperty = BindableProperty.Create(nameof(IsMoving), typeof(bool), typeof(RangeSlider), false, BindingMode.TwoWay);
    public static readonly BindableProperty ReleasedCommandProperty = BindableProperty.Create(nameof(ReleasedCommand), typeof(ICommand), typeof(RangeSlider));

    private readonly SKCanvasView _canvas = new();
    /// <summary>
    /// The thumb chosen at press time; null between gestures, which makes stray Moved events do
    /// nothing.
    /// </summary>
    private RangeSliderThumbOptions? _movingThumb;
    /// <summary>
    /// Written by each paint and read by the touch handler, so touches map to the track as last
    /// drawn.
    /// </summary>
    private float _trackStart;
    private float _trackWidth;

    public RangeSlider()
    {
        var touchEffect = new TouchEffect { Capture = true };
        touchEffect.TouchAction += OnTouchAction;
        var grid = new Grid { Children = { _canvas } };
        grid.Effects.Add(touchEffect);
        _canvas.PaintSurface += OnPaintSurface;
        Content = grid;
    }

    public IList Values { get => (IList)GetValue(ValuesProperty); set => SetValue(ValuesProperty, value); }
    public RangeSliderThumbs Thumbs { get => (RangeSliderThumbs)GetValue(ThumbsProperty); set => SetValue(ThumbsProperty, value); }
    public RangeSliderSegments Segments { get => (RangeSliderSegments)GetValue(SegmentsProperty); set => SetValue(SegmentsProperty, value); }
    public int ThumbsMinimalSpacing { get => (int)GetValue(ThumbsMinimalSpacingProperty); set => SetValue(ThumbsMinimalSpacingProperty, value); }
    public Type ValueType { get => (Type)GetValue(ValueTypeProperty); set => SetValue(ValueTypeProperty, value); }
    public string Format { get => (string)GetValue(FormatProperty); set => SetValue(FormatProperty, value); }
    public object ActualMaxValue { get => GetValue(ActualMaxValueProperty); set => SetValue(ActualMaxValueProperty, value); }
    public string LeftIconSource { get => (string)GetValue(LeftIconSourceProperty); set => SetValue(LeftIconSourceProperty, value); }
    public string RightText { get => (string)GetValue(RightTextProperty); set => SetValue(RightTextProperty, value); }
    public bool IsMoving { get => (bool)GetValue(IsMovingProperty); set => SetValue(IsMovingProperty, value); }
    public ICommand ReleasedCommand { get => (ICommand)GetValue(ReleasedCommandProperty); set => SetValue(ReleasedCommandProperty, value); }

    /// <summary>
    /// The position of a value in Values; a time of day is matched on its time only.
    /// </summary>
    private int IndexOf(object? value)
    {
        if (Values == null || value == null)
        {
            return -1;
        }

        var values = Values.Cast<object>().ToList();
        // Times compare by time of day, so a thumb at 08:00 on one date matches 08:00 on another;
        // other values use Equals, so a boxed int 5 does not match a long 5.
        return value is DateTime time
            ? values.FindIndex(v => v is DateTime d && d.TimeOfDay == time.TimeOfDay)
            : values.FindIndex(v => Equals(v, value));
    }

    /// <summary>
    /// Moves a thumb to the value at the index, kept inside the list and at the minimal spacing
    /// from the other thumb.
    /// </summary>
    private void MoveThumb(RangeSliderThumbOptions thumb, int index)
    {
        var isLeft = thumb == Thumbs.Left;
        // If the other thumb's value is not in Values this is -1: a left thumb then clamps to
        // index 0, and a right thumb is only held at 0 or above.
        var otherIndex = IndexOf((isLeft ? Thumbs.Right : Thumbs.Left).Value);
        // With ten values and spacing 1: right thumb at 6, left dragged to 8 gives min(8, 5) = 5;
        // left at 3, right dragged to 2 gives max(2, 4) = 4.
        index = isLeft
            ? Math.Min(index, otherIndex - ThumbsMinimalSpacing)
            : Math.Max(index, otherIndex + ThumbsMinimalSpacing);
        // Clamping comes last, so it wins over the spacing: with the right thumb at index 0 the
        // left is still placed at 0. Values must not be empty here, or Clamp throws on a maximum
        // below its minimum.
        index = Math.Clamp(index, 0, Values.Count - 1);
        thumb.Value = Values[index];
        // Only replacing Thumbs, Values, Segments or Format repaints through Invalidate, so a
        // moved thumb needs this explicit call.
        _canvas.InvalidateSurface();
    }

    private void OnTouchAction(object sender, TouchActionEventArgs args)
    {
        // Touches are ignored until a paint has set a positive track width, and while either thumb
        // or the values are missing.
        if (!IsEnabled || Thumbs?.Left == null || Thumbs.Right == null || Values == null || Values.Count == 0 || _trackWidth <= 0)
        {
            return;
        }

        // Converts view units to canvas pixels: a 900 px canvas on a 300-unit view turns X = 100
        // into 300; Max(…, 1) avoids dividing by zero before layout.
        var x = (float)(_canvas.CanvasSize.Width * args.Location.X / Math.Max(_canvas.Width, 1));
        // With track start 28, width 844 and eleven values, x = 300 gives 272 / 844 × 10 ≈ 3.2,
        // index 3; touches past the track ends give out-of-range indexes that MoveThumb clamps.
        var index = (int)Math.Round((x - _trackStart) / _trackWidth * (Values.Count - 1));

        switch (args.Type)
        {
            case TouchActionType.Pressed:
                // The thumb nearest to the touch is the one that follows the finger.
                var leftDistance = Math.Abs(index - IndexOf(Thumbs.Left.Value));
                var rightDistance = Math.Abs(index - IndexOf(Thumbs.Right.Value));
                // A tie goes to the left thumb: with thumbs at 2 and 6, a press at 4 moves the
                // left one to 4.
                _movingThumb = leftDistance <= rightDistance ? Thumbs.Left : Thumbs.Right;
                IsMoving = true;
                MoveThumb(_movingThumb, index);
                break;
            case TouchActionType.Moved when _movingThumb != null:
                MoveThumb(_movingThumb, index);
                break;
            // A cancelled touch commits the range just like a release, command call included.
            case TouchActionType.Released:
            case TouchActionType.Cancelled:
                if (_movingThumb != null)
                {
                    MoveThumb(_movingThumb, index);
                    _movingThumb = null;
                    ReleasedCommand?.Execute(new RangeSliderValue { From = Thumbs.Left.Value, To = Thumbs.Right.Value });
                }

                IsMoving = false;
                break;
        }
    }

    private void OnPaintSurface(object? sender, SKPaintSurfaceEventArgs e)
    {
        var canvas = e.Surface.Canvas;
        canvas.Clear();
        // The track is inset by a thumb diameter on each side so end thumbs stay on the canvas:
        // 900 px wide gives start 28 and width 844. Set before the early return, so touch mapping
        // still has them when nothing is drawn.
        _trackStart = ThumbRadius * 2;
        _trackWidth = e.Info.Width - _trackStart * 2;
        // At least two values are needed because XOf divides by Values.Count - 1.
        if (Values == null || Values.Count < 2 || Thumbs?.Left == null || Thumbs.Right == null)
        {
            return;
        }

        var y = e.Info.Height / 2f;
        // Index 3 of eleven lands at 28 + 844 × 3 / 10 ≈ 281.2; a value missing from the list is
        // drawn at the track start.
        float XOf(object? value) => _trackStart + _trackWidth * Math.Max(IndexOf(value), 0) / (Values.Count - 1);
        var leftX = XOf(Thumbs.Left.Value);
        var rightX = XOf(Thumbs.Right.Value);

        // The three parts of the track meet at the thumbs, and the thumbs are drawn after them so
        // they sit on top.
        DrawSegment(canvas, Segments?.LeftValueSegmentOptions, _trackStart, leftX, y);
        DrawSegment(canvas, Segments?.MiddleValueSegmentOptions, leftX, rightX, y);
        DrawSegment(canvas, Segments?.RightValueSegmentOptions, rightX, _trackStart + _trackWidth, y);
        DrawThumb(canvas, Thumbs.Left, leftX, y);
        DrawThumb(canvas, Thumbs.Right, rightX, y);
    }

    private static void DrawSegment(SKCanvas canvas, RangeSliderSegmentOptions? options, float fromX, float toX, float y)
    {
        using var paint = new SKPaint { Color = ToSKColor(options?.BackgroundColor, SenseColors.HorizontalSliderLightGrey), StrokeWidth = TrackHeight, IsAntialias = true };
        canvas.DrawLine(fromX, y, toX, y, paint);
    }

    private void DrawThumb(SKCanvas canvas, RangeSliderThumbOptions thumb, float x, float y)
    {
        using var paint = new SKPaint { Color = ToSKColor(thumb.BackgroundColor, SenseColors.BlueForeground), IsAntialias = true };
        canvas.DrawCircle(x, y, ThumbRadius, paint);
        using var font = new SKFont { Size = ThumbRadius };
        using var textPaint = new SKPaint { Color = ToSKColor(thumb.TextColor, SenseColors.TextDarkGrey), IsAntialias = true };
        // The label is centred on the thumb with its baseline 1.5 radii (21 px) above the centre,
        // clear of the circle.
        canvas.DrawText(FormatValue(thumb.Value), x, y - ThumbRadius * 1.5f, SKTextAlign.Center, font, textPaint);
    }

    /// <summary>
    /// A DateTime with a Format uses it as a date format such as "HH:mm"; any other value with a
    /// Format goes through string.Format, so Format then needs a placeholder such as "{0} %";
    /// without Format the value's own text is used, and null gives an empty label.
    /// </summary>
    private string FormatValue(object? value) =>
        value is DateTime time && !string.IsNullOrEmpty(Format) ? time.ToString(Format)
        : string.IsNullOrEmpty(Format) ? $"{value}" : string.Format(Format, value);

    private static SKColor ToSKColor(string? color, Color fallback) =>
        (string.IsNullOrEmpty(color) ? fallback : Color.FromArgb(color)).ToSKColor();

    private static void Invalidate(BindableObject bindable, object oldValue, object newValue) =>
        ((RangeSlider)bindable)._canvas.InvalidateSurface();
}
