/*
 * Wizard step that collects a name for the sense device. Each input value is reduced to ASCII
 * characters, the Next button is enabled only when something non-blank remains, and ClickNext
 * hands the cleaned name to the parent through OnClickNext.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System.Threading.Tasks;

namespace Ixdalin.Link.Pages.Wizard
{
    public partial class _3_2_SetSenseDeviceName
    {
        [Parameter]
        public EventCallback<string> OnClickNext { get; set; }

        [Parameter]
        public string SSID { get; set; }

        private string DeviceName { get; set; }

        [Inject]
        private IJSRuntime JS { get; set; }

        #region Protected methods

        /// <summary>
        /// Passes DeviceName as last set by SetNextStatus; it is still null if no input has been
        /// handled yet.
        /// </summary>
        protected async Task ClickNext()
        {
            await OnClickNext.InvokeAsync(DeviceName);
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // focus on name.
                await JS.InvokeVoidAsync("FocusOnField", "Name");
                await base.OnAfterRenderAsync(firstRender);
            }
            else
            {
                await base.OnAfterRenderAsync(firstRender);
            }
        }

        #endregion

        #region Private methods

        private async Task SetNextStatus(object value)
        {
            // Removes every run of characters outside 0 to 127, so "Küche" becomes "Kche". The
            // cleaned text is written back into the Name field so the field shows what will be
            // sent.
            DeviceName = System.Text.RegularExpressions.Regex.Replace(value.ToString(), @"[^\u0000-\u007F]+", string.Empty);
            if (string.IsNullOrWhiteSpace(DeviceName))
            {
                await JS.InvokeVoidAsync("DisableNextButton");
            }
            else
            {
                await JS.InvokeVoidAsync("EnableNextButton");
            }
            await JS.InvokeVoidAsync("SetInputValue", "Name", DeviceName);
        }

        #endregion
    }
}
