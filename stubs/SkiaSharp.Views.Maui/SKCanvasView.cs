// Stand-in for SkiaSharp.Views.Maui.Controls: a view that lets its owner paint into a SkiaSharp surface of its size.
using Microsoft.Maui.Controls;
using Microsoft.Maui.Hosting;

namespace SkiaSharp.Views.Maui.Controls
{
    public class SKCanvasView : View
    {
        private SKSurface? _surface;
        private SKImageInfo _imageInfo;

        public event EventHandler<SKPaintSurfaceEventArgs>? PaintSurface;

        /// <summary>The size of the drawing surface in pixels: one pixel per device-independent unit here.</summary>
        public SKSize CanvasSize => new((float)Math.Max(Width, 0), (float)Math.Max(Height, 0));

        /// <summary>
        /// Paints now: a surface of <see cref="CanvasSize"/> is made (kept while the size stays) and
        /// <see cref="PaintSurface"/> is raised on it. A view without a size yet has nothing to paint.
        /// </summary>
        public void InvalidateSurface()
        {
            var width = (int)CanvasSize.Width;
            var height = (int)CanvasSize.Height;
            if (width <= 0 || height <= 0)
            {
                return;
            }

            var info = new SKImageInfo(width, height, SKImageInfo.PlatformColorType, SKAlphaType.Premul);
            if (_surface is null || _imageInfo.Width != width || _imageInfo.Height != height)
            {
                _surface?.Dispose();
                _surface = SKSurface.Create(info);
                _imageInfo = info;
            }

            using (new SKAutoCanvasRestore(_surface.Canvas, true))
            {
                PaintSurface?.Invoke(this, new SKPaintSurfaceEventArgs(_surface, info));
            }

            _surface.Canvas.Flush();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            InvalidateSurface();
        }
    }
}

namespace SkiaSharp.Views.Maui.Controls.Hosting
{
    public static class AppHostBuilderExtensions
    {
        /// <summary>The canvas view paints without a platform handler here, so nothing is to be registered.</summary>
        public static MauiAppBuilder UseSkiaSharp(this MauiAppBuilder builder) => builder;
    }
}
