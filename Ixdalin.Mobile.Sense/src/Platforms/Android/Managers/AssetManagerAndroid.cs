/*
 * Loads SkiaSharp typefaces from font files bundled in the Android app assets and reports the
 * asset folder's URL. The context is taken from the current activity on first use and then cached.
 * All three named font getters go through GetSkTypeface.
 */
using Android.Content;
using Microsoft.Maui.ApplicationModel;
using Ixdalin.Mobile.Sense.Managers;
using SkiaSharp;

namespace Ixdalin.Mobile.Sense.Platforms.Android.Managers
{
    public class AssetManagerAndroid : IAssetsManager
    {
        private Context _context;
        private Context Context => _context ?? (_context = Platform.CurrentActivity);

        public string GetBaseUrl()
        {
            return "file:///android_asset/";
        }

        public SKTypeface GetSansProBoldSkTypeface()
        {
            return GetSkTypeface("SourceSansPro-Bold.ttf");
        }

        public SKTypeface GetSansProRegularSkTypeface()
        {
            return GetSkTypeface("SourceSansPro-Regular.ttf");
        }

        public SKTypeface GetSansProSemiBoldSkTypeface()
        {
            return GetSkTypeface("SourceSansPro-SemiBold.ttf");
        }

        public SKTypeface GetSkTypeface(string fontFile)
        {
            SKTypeface typeface;
            // The asset stream is copied fully into memory and rewound to position 0 before Skia
            // reads it, so Skia gets a seekable copy that outlives the asset stream disposed at
            // the end of this block.
            using (var stream = Context.Assets.Open(fontFile))
            {
                var streamCopy = new MemoryStream();
                stream.CopyTo(streamCopy);
                streamCopy.Flush();

                streamCopy.Position = 0;
                typeface = SKTypeface.FromStream(streamCopy);
            }

            return typeface;
        }
    }
}
