/*
 * Returns the current Android activity, typed as object, whenever a parent window is asked for.
 */
using Android.App;
using Ixdalin.Mobile.Core.Logic.IdentityProvider;
using Microsoft.Maui.ApplicationModel;

namespace Ixdalin.Mobile.Sense.Platforms.Android.Managers
{
    public class ParentWindowLocatorServiceAndroid : IParentWindowLocatorService
    {

        public object GetCurrentParentWindow()
        {
            return Platform.CurrentActivity;
        }
    }
}
