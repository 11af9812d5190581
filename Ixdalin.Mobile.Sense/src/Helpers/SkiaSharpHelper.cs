using System.Collections.Concurrent;
using SkiaSharp;

namespace Ixdalin.Mobile.Sense.Helpers;

/// <summary>
/// Fonts for the controls that paint with SkiaSharp, loaded once from the app's embedded
/// Resources/Fonts/&lt;name&gt;.ttf.
/// </summary>
public static class SkiaSharpHelper
{
    private static readonly ConcurrentDictionary<string, SKTypeface> Typefaces = new();

    /// <summary>
    /// The typeface of the font file with this name (a trailing ".ttf#" is ignored); the default
    /// typeface when the app carries no such font.
    /// </summary>
    public static SKTypeface LoadTtfFont(string? fontName)
    {
        if (string.IsNullOrEmpty(fontName))
        {
            return SKTypeface.Default;
        }

        return Typefaces.GetOrAdd(fontName.Replace(".ttf#", string.Empty), name =>
        {
            var assembly = typeof(SkiaSharpHelper).Assembly;
            using var stream = assembly.GetManifestResourceStream($"{assembly.GetName().Name}.Resources.Fonts.{name}.ttf");
            return stream == null ? SKTypeface.Default : SKTypeface.FromStream(stream) ?? SKTypeface.Default;
        });
    }
}
