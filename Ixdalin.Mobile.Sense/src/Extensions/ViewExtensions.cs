/*
 * Animates a view's height toward a target in equal steps 6 ms apart; for example, height 0,
 * target 150 and duration 15 give fifteen steps of 10.
 */
using System.Threading.Tasks;
using ContentView = Microsoft.Maui.Controls.ContentView;

namespace Ixdalin.Mobile.Sense.Extensions;

public static class ViewExtensions {

    public async static Task ScaleHeightAnimatedTo(this View view, int targetHeight, int duration = 15) {
        // A negative Height, as before first layout, counts as 0.
        double step = (targetHeight - (view.Height >= 0 ? view.Height : 0)) / duration;
        for (var i = 0; i < duration; i++) {
            view.HeightRequest = view.Height + step;
            await Task.Delay(6);
        }
    }

}
