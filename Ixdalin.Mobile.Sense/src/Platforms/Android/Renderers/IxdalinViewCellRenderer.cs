/*
 * Hides the ListView row selection highlight by giving the parent list a transparent selector and
 * cache colour hint before the standard cell is built.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Handlers.Compatibility;
using Microsoft.Maui.Graphics;
using ColorExtensions = Microsoft.Maui.Controls.Compatibility.Platform.Android.ColorExtensions;

namespace Ixdalin.Mobile.Sense.Platforms.Android.Renderers
{
    public class IxdalinViewCellRenderer : ViewCellRenderer
    {
        protected override global::Android.Views.View GetCellCore(Cell item, global::Android.Views.View convertView, ViewGroup parent, Context context)
        {
            if (parent is global::Android.Widget.ListView listView)
            {
                // This runs for every cell the list requests, so the same settings are applied
                // again each time; they do not depend on the cell.
                listView.SetSelector(global::Android.Resource.Color.Transparent);
                listView.CacheColorHint = ColorExtensions.ToAndroid(Colors.Transparent);
            }

            return base.GetCellCore(item, convertView, parent, context);
        }
    }
}
