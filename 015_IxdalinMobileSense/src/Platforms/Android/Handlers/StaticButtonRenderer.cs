using AndroidX.AppCompat.Widget;
using Google.Android.Material.Button;
using Microsoft.Maui.Handlers;
using Ixdalin.Mobile.Sense.Controls;

namespace Ixdalin.Mobile.Sense.Platforms.Android.Handlers
{
    /// <summary>
    /// Sets the button text size in dp rather than sp, so it does not follow the system font scale.
    /// </summary>
    public class StaticButtonRenderer : ButtonHandler
    {
        protected override void ConnectHandler(MaterialButton platformView)
        {
            base.ConnectHandler(platformView);
            if(VirtualView is StaticButton staticbutton)
            {
                PlatformView.SetTextSize(global::Android.Util.ComplexUnitType.Dip, (float) staticbutton.FontSize);
            }
        }
    }
}
