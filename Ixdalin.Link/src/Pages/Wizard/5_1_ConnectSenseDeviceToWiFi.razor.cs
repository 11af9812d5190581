/*
 * Wizard step that gathers Wi-Fi credentials for the network given by SSID and WifiSecurity.
 * SetUsername and SetPassword store each input and re-run SetNextStatus, which enables the Next
 * button through JavaScript only when the fields needed for the security type are non-blank.
 * ClickNext bundles the network, the credentials and RememberPassword into a HomeWifiModel for the
 * parent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Ixdalin.Link.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using System.Threading.Tasks;

namespace Ixdalin.Link.Pages.Wizard
{
    public partial class _5_1_ConnectSenseDeviceToWiFi
    {

        [Inject]
        private IJSRuntime JS { get; set; }

        /// <summary>
        /// Starts checked; only CheckboxClicked changes it, and ClickNext sends the value
        /// unchanged.
        /// </summary>
        public bool RememberPassword { get; set; } = true;

        [Parameter]
        public EventCallback<HomeWifiModel> OnClickNext { get; set; }

        [Parameter]
        public WifiSecurityEnum WifiSecurity{ get; set; }

        [Parameter]
        public string SSID { get; set; }

        private string UserName { get; set; }

        private string Password { get; set; }

        [Parameter] public EventCallback<MouseEventArgs> OnRescan { get; set; }

        #region Protected methods

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Focus is set once, on the first render, and the field chosen depends on whether a
            // user name is needed.
            if (firstRender)
            {
                // focus on UserName (or Password if no UserName needed).
                if (WifiSecurity == WifiSecurityEnum.Wpa2Enterprise)
                {
                    await JS.InvokeVoidAsync("FocusOnField", "Username");
                }
                else
                {
                    await JS.InvokeVoidAsync("FocusOnField", "Password");
                }
            }
            await base.OnAfterRenderAsync(firstRender);
        }

        private void CheckboxClicked(object checkedValue)
        {
            // The unboxing cast requires a bool; any other value, including null, throws.
            RememberPassword = (bool)checkedValue;
        }

        protected async Task ClickNext()
        {
            EventCallback<HomeWifiModel> eventHost = OnClickNext;
            await eventHost.InvokeAsync(new HomeWifiModel
            {
                WifiSecurity = WifiSecurity,
                SSID = SSID,
                UserName = UserName,
                Password = Password,
                RememberPassword = RememberPassword
            });
        }

        #endregion

        #region Private methods

        private async Task SetUsername(object value)
        {
            UserName = value.ToString();
            await SetNextStatus();
        }

        private async Task SetPassword(object value)
        {
            Password = value.ToString();
            await SetNextStatus();
        }

        private async Task SetNextStatus()
        {
            // WPA2 Enterprise needs both fields, while other types need only a password. For
            // example, Password "abc" with a blank UserName disables Next under Wpa2Enterprise but
            // enables it under any other WifiSecurity value.
            if (string.IsNullOrWhiteSpace(Password) || (WifiSecurity == WifiSecurityEnum.Wpa2Enterprise && string.IsNullOrWhiteSpace(UserName)))
            {
                await JS.InvokeVoidAsync("DisableNextButton");
            }
            else
            {
                await JS.InvokeVoidAsync("EnableNextButton");
            }
        }

        #endregion
    }
}
