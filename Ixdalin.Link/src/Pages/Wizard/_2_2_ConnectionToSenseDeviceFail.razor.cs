/*
 * Renders the wizard step shown when connecting to the Sense device Wi-Fi network fails: a
 * progress panel, a failure message and a footer of buttons. Retry sends the SSID parameter back
 * to the parent through OnRetryConnect. "Choose another device" passes its click straight to
 * OnChooseAnotherDevice and is left out when HideChooseAnotherDevice is true. The component keeps
 * no state of its own, and every value comes from parent parameters.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Threading.Tasks;

namespace Ixdalin.Link.Pages.Wizard
{
    public class _2_2_ConnectionToSenseDeviceFail : ComponentBase
    {
        [Parameter]
        public EventCallback<string> OnRetryConnect { get; set; }

        [Parameter]
        public EventCallback<MouseEventArgs> OnChooseAnotherDevice { get; set; }

        /// <summary>
        /// Not shown on screen; it is only handed back unchanged when Retry is clicked.
        /// </summary>
        [Parameter]
        public string SSID { get; set; }

        [Parameter]
        public bool HideChooseAnotherDevice { get; set; }

        /// <summary>
        /// Each call site has a fixed sequence number, so the conditional button keeps numbers 10
        /// to 19 whether or not it renders, and the diff can still match the later frames.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "modal-body-with-caption p-0 d-table");

            builder.OpenComponent<ProgressPanel>(2);
            builder.AddComponentParameter(3, "State", 1);
            builder.CloseComponent();

            builder.AddMarkupContent(4, "\r\n    ");
            builder.AddMarkupContent(5,
                "<div class=\"d-table-row\"><div class=\"row h4 mb-3 mt-5\"><div class=\"col pt-5 mt-5 text-center\">\r\n" +
                "                Connection to Sense device Wi-Fi network failed\r\n" +
                "            </div></div></div>\r\n    ");

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "d-table-cell align-middle bg-light rounded-bottom-lg h-77-px");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "float-end px-4 my-3");

            // When this is true, Retry is the only button in the footer.
            if (!HideChooseAnotherDevice)
            {
                builder.OpenElement(10, "div");
                builder.AddAttribute(11, "class", "float-end mx-1");
                builder.OpenElement(12, "a");
                // "javascript:" gives the anchor a link target that does not navigate, so the
                // click only runs the onclick handler.
                builder.AddAttribute(13, "href", "javascript:");
                builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnChooseAnotherDevice));
                builder.AddAttribute(15, "class", "btn btn-primary one-row");
                builder.AddAttribute(16, "style", "float:left");
                builder.AddAttribute(17, "role", "button");
                builder.AddAttribute(18, "aria-pressed", "true");
                builder.AddContent(19, "Choose another device");
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "float-end mx-1");
            builder.OpenElement(22, "a");
            builder.AddAttribute(23, "href", "javascript:");
            builder.AddAttribute(24, "style", "width:210px;");
            // Retry goes through RetryConnect rather than the parent callback, so the parent gets
            // the SSID instead of the mouse arguments.
            builder.AddAttribute(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, RetryConnect));
            builder.AddAttribute(26, "class", "btn btn-secondary one-row float-right pull-right");
            builder.AddAttribute(27, "role", "button");
            builder.AddAttribute(28, "aria-pressed", "true");
            builder.AddContent(29, "Retry");
            builder.CloseElement();
            builder.CloseElement();

            // Closes, in order, the float-end wrapper, the table cell and the outer div.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// If the parent never set OnRetryConnect, InvokeAsync finishes at once and nothing
        /// happens.
        /// </summary>
        protected async Task RetryConnect()
        {
            await OnRetryConnect.InvokeAsync(SSID);
        }
    }
}
