/*
 * Justifies the text of StyleableLabel controls whose TextStyle is JustifiedDescription, by
 * spacing out the words. This is applied once, when the handler connects.
 */
using Android.OS;
using Android.Text;
using AndroidX.AppCompat.Widget;

using Microsoft.Maui.Handlers;
using Ixdalin.Mobile.Sense.Controls;
using Ixdalin.Mobile.Sense.Models.Enums;

namespace Ixdalin.Mobile.Sense.Platforms.Android.Handlers
{
    public class StyleableLabelRenderer : LabelHandler
    {
        protected override void ConnectHandler(AppCompatTextView platformView)
        {
            base.ConnectHandler(platformView);
            if (VirtualView is StyleableLabel stylelabel && stylelabel.TextStyle == SetupLabelStyleEnum.JustifiedDescription)
            {
                // JustificationMode exists only from API 26, so older devices keep the default
                // alignment.
                if ((int)Build.VERSION.SdkInt >= 26)
                {
                    PlatformView.JustificationMode = JustificationMode.InterWord;
                }
            }
        }
    }
}
