/*
 * Applies a StaticLabel's FontSize in scaled pixels once, when the handler connects to its Android
 * text view.
 */
using AndroidX.AppCompat.Widget;
using Microsoft.Maui.Handlers;
using Label = Ixdalin.Mobile.Sense.Controls.StaticLabel;

namespace Ixdalin.Mobile.Sense.Platforms.Android.Renderers
{
    public class StaticLabelRenderer : LabelHandler
    {
        protected override void ConnectHandler(AppCompatTextView platformView)
        {
            base.ConnectHandler(platformView);
            // Labels of other types keep the base handler's behaviour.
            if (VirtualView is Label element)
            {
                PlatformView.SetTextSize(global::Android.Util.ComplexUnitType.Sp, (float)element.FontSize);
            }
        }
    }
}
