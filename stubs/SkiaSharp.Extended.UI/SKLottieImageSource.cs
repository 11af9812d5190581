// Stand-in for SkiaSharp.Extended.UI: the source of a Lottie animation, a file of the app, given in XAML as its name.
using System.ComponentModel;
using System.Globalization;
using System.Text.Json;
using Microsoft.Maui.Controls;

namespace SkiaSharp.Extended.UI.Controls;

[TypeConverter(typeof(SKLottieImageSourceConverter))]
public abstract class SKLottieImageSource : Element
{
    /// <summary>Reads the animation and returns its length: (out point - in point) / frame rate of the Lottie JSON.</summary>
    internal abstract TimeSpan LoadDuration();

    internal static TimeSpan ReadDuration(Stream stream)
    {
        using var document = JsonDocument.Parse(stream);
        var root = document.RootElement;
        var frameRate = root.GetProperty("fr").GetDouble();
        var inPoint = root.GetProperty("ip").GetDouble();
        var outPoint = root.GetProperty("op").GetDouble();
        return frameRate > 0 ? TimeSpan.FromSeconds((outPoint - inPoint) / frameRate) : TimeSpan.Zero;
    }
}

public class SKFileLottieImageSource : SKLottieImageSource
{
    public static readonly BindableProperty FileProperty =
        BindableProperty.Create(nameof(File), typeof(string), typeof(SKFileLottieImageSource));

    public string? File
    {
        get => (string?)GetValue(FileProperty);
        set => SetValue(FileProperty, value);
    }

    /// <summary>The file is looked for as given and beside the program (where app files are copied).</summary>
    internal override TimeSpan LoadDuration()
    {
        if (string.IsNullOrEmpty(File))
        {
            throw new FileNotFoundException("No Lottie file is set.");
        }

        var path = Path.IsPathRooted(File) ? File : Path.Combine(AppContext.BaseDirectory, File);
        using var stream = System.IO.File.OpenRead(path);
        return ReadDuration(stream);
    }
}

public class SKLottieImageSourceConverter : TypeConverter
{
    public override bool CanConvertFrom(ITypeDescriptorContext? context, Type sourceType) =>
        sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

    public override object? ConvertFrom(ITypeDescriptorContext? context, CultureInfo? culture, object value) =>
        value is string file ? new SKFileLottieImageSource { File = file } : base.ConvertFrom(context, culture, value);
}
