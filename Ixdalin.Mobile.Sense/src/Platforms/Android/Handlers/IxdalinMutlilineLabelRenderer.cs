/*
 * Lets Android labels show more than one line and still end in an ellipsis. Extra mappings for
 * LineBreakMode and MaxLines re-apply the label's MaxLines to the native view after the standard
 * mapping has run.
 */
using AndroidX.AppCompat.Widget;
using Android.Text;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Handlers;

namespace Ixdalin.Mobile.Sense.Platforms.Android.Handlers
{
    public static class IxdalinMutlilineLabelRenderer
    {
        public static void AllowMultiLineTruncation()
        {
            Label.ControlsLabelMapper.AppendToMapping("LineBreakMode", MapMultilineTruncation);
            Label.ControlsLabelMapper.AppendToMapping("MaxLines", MapMultilineTruncation);
        }

        internal static void MapMultilineTruncation(LabelHandler handler, ILabel label)
        {
            AppCompatTextView platformLabel = handler.PlatformView;

            // The line count is re-applied only when the native view truncates at the end and
            // MaxLines is set. A value of -1 means no limit, so it is left alone.
            if (label is Label formsLabel && platformLabel.Ellipsize == TextUtils.TruncateAt.End && formsLabel.MaxLines != -1)
            {
                platformLabel.SetMaxLines(formsLabel.MaxLines);
            }
        }
    }
}
