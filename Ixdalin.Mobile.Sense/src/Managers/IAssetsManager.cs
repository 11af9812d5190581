using SkiaSharp;

namespace Ixdalin.Mobile.Sense.Managers;

/// <summary>
/// Files the platform ships with the app: the base address of its bundled pages and the fonts the
/// painted controls use.
/// </summary>
public interface IAssetsManager
{
    string GetBaseUrl();
    SKTypeface GetSansProBoldSkTypeface();
    SKTypeface GetSansProRegularSkTypeface();
    SKTypeface GetSansProSemiBoldSkTypeface();
}
