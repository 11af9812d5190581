/*
 * Makes buttons of type StaticButton keep a fixed text size. The Font mapping is replaced by one
 * that runs the default font mapping first and then sets the size in Dip units. The constructor
 * passes this mapper to the base handler, and ConnectHandler applies the same size when the
 * handler attaches.
 */
using AndroidX.AppCompat.Widget;
using Google.Android.Material.Button;
using Microsoft.Maui;
using Microsoft.Maui.Handlers;
using Ixdalin.Mobile.Sense.Controls;

namespace Ixdalin.Mobile.Sense.Platforms.Android.Handlers
{
    public class StaticButtonRenderer : ButtonHandler
    {
        /// <summary>
        /// A new mapper built on top of the default button Mapper, so all other button properties
        /// still map as usual.
        /// </summary>
        public static IPropertyMapper<ITextButton, IButtonHandler> StaticMapper = new PropertyMapper<ITextButton, IButtonHandler>(Mapper)
        {
            [nameof(ITextStyle.Font)] = MapStaticFont
        };

        public StaticButtonRenderer() : base(StaticMapper)
        {
        }

        private static void MapStaticFont(IButtonHandler handler, ITextButton button)
        {
            MapFont(handler, button);
            if(button is StaticButton staticbutton)
            {
                // Dip units, unlike Sp, ignore the user's font-scale setting, so the button text
                // keeps its FontSize whatever the system text size is.
                handler.PlatformView.SetTextSize(global::Android.Util.ComplexUnitType.Dip, (float) staticbutton.FontSize);
            }
        }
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
