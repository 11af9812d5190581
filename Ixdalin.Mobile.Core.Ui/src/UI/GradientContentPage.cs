using Microsoft.Maui.Graphics;

namespace Ixdalin.Mobile.Core.Ui.UI
{
    /// <summary>
    /// A page whose background is a vertical gradient from GradientTopColor to GradientBottomColor;
    /// the platform page handler paints it. Without an override both stops are the page's
    /// BackgroundColor, so the background stays plain.
    /// </summary>
    public class GradientContentPage : BaseContentPage
    {
        public virtual Color GradientTopColor => BackgroundColor;

        public virtual Color GradientBottomColor => BackgroundColor;
    }
}
