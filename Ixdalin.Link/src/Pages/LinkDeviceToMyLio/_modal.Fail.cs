/*
 * Renders the body of a modal reporting that a named device could not be linked, with a Retry
 * button and a Cancel button. The parent supplies the device name and a retry callback. Retry
 * routes the click back through RetryConnect to that callback. Cancel closes the modal on the
 * client through Bootstrap's data-bs-dismiss attribute and never reaches C#.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Ixdalin.Link.Pages.LinkDeviceToMyLio
{
    public class LinkDeviceToMyLioFail : ComponentBase
    {
        /// <summary>
        /// Shown in bold inside the failure sentence. A null value renders as nothing, leaving only
        /// the surrounding text.
        /// </summary>
        [Parameter] public string SenseDeviceName { get; set; }
        [Parameter] public EventCallback<MouseEventArgs> OnRetryConnect { get; set; }

        /// <summary>
        /// Passes the click straight to the parent's handler. If the parent bound none, invoking
        /// the default callback simply completes.
        /// </summary>
        protected async Task RetryConnect(MouseEventArgs args) => await OnRetryConnect.InvokeAsync(args);

        /// <summary>
        /// Sequence numbers are fixed literals, one per call site, so Blazor's diff can match
        /// frames between renders. A new call needs its own unused number rather than renumbering
        /// the existing ones.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "modal-body p-0 d-table");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "d-table-row");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "row h4 my-5 py-5");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "col text-center text-danger my-5 py-5 mx-5 lh-base");
            builder.AddContent(8, "Could not link ");
            builder.OpenElement(9, "span");
            builder.AddAttribute(10, "class", "fw-bold");
            builder.AddContent(11, SenseDeviceName);
            builder.CloseElement();
            builder.AddContent(12, " to My Lio.");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "d-table-cell align-middle bg-light rounded-bottom-lg");
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "float-end px-4 my-3");
            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "float-end mx-1");
            builder.OpenElement(19, "a");
            builder.AddAttribute(20, "href", "javascript:");
            // Built with this component as receiver, so Blazor re-renders this component once
            // RetryConnect completes.
            builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, RetryConnect));
            builder.AddAttribute(22, "class", "btn btn-primary one-row float-right pull-right");
            builder.AddAttribute(23, "role", "button");
            builder.AddAttribute(24, "aria-pressed", "true");
            builder.AddContent(25, "Retry");
            builder.CloseElement();
            builder.CloseElement();
            // The Cancel button is one static markup frame with no C# handler, so it can only
            // dismiss the modal.
            builder.AddMarkupContent(26, "<div class=\"float-end mx-1\"><a href=\"javascript:\" data-bs-dismiss=\"modal\" aria-label=\"Close\" class=\"btn btn-secondary one-row\" style=\"float:left\" role=\"button\" aria-pressed=\"true\">Cancel</a></div>");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }
    }
}
