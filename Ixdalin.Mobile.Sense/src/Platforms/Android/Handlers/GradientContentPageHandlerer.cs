/*
 * Paints a top-to-bottom two-colour gradient behind a GradientContentPage when its handler
 * connects. The colours come from the page's GradientTopColor and GradientBottomColor, and are
 * read once, at connect.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using Ixdalin.Mobile.Core.Ui.UI;

namespace Ixdalin.Mobile.Sense.Platforms.Android.Handlers;

public class GradientContentPageHandlerer : PageHandler
{
    protected override void ConnectHandler(ContentViewGroup platformView)
    {
        base.ConnectHandler(platformView);

        if (VirtualView is GradientContentPage gradientPage)
        {
            // Both colours are turned into packed ARGB ints because GradientDrawable takes an int
            // array, ordered from the top edge to the bottom edge.
            var colors = new int[] { gradientPage.GradientTopColor.ToAndroid().ToArgb(), gradientPage.GradientBottomColor.ToAndroid().ToArgb() };
            GradientDrawable gradient = new GradientDrawable(GradientDrawable.Orientation.TopBottom, colors);
            platformView.SetBackground(gradient);
        }
    }
}
