/*
 * Pairs an authorization URL with a result code; both are plain properties without change
 * notification.
 */
using Prism.Mvvm;

namespace Ixdalin.Mobile.Sdk.Core.Models.DeviceSync
{
    public class DeviceAuthorizationUrl : BindableBase
    {
        public string AuthorizationResultCode { get; set; }

        public string AuthorizationUrl { get; set; }
    }
}
