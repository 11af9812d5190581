/*
 * Renders the modal body shown after a successful unlink and an Ok button wired to the parent's
 * OnClose. IsSingle decides whether the message names SenseDeviceName or speaks of all devices at
 * once.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Ixdalin.Link.Pages.UnLinkDeviceFromMyLio
{
    public class UnLinkDeviceFromMyLioSuccess : ComponentBase
    {
        [Parameter] public EventCallback<MouseEventArgs> OnClose { get; set; }
        [Parameter] public string SenseDeviceName { get; set; }
        /// <summary>
        /// When false, SenseDeviceName is not read at all.
        /// </summary>
        [Parameter] public bool IsSingle { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "modal-body p-0 d-table");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "d-table-row");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "row h4 my-5 py-5");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "col my-5 py-5 text-center");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "my-3 mx-5 lh-base");
            // The two branches use separate sequence numbers, 10 to 14 and 15, so a change of
            // IsSingle between renders replaces the message instead of reusing frames. Spacing
            // around the bold name comes from its mx-2 margin, not from the strings. For IsSingle
            // true and a device named B2, the sentence reads Device B2 was successfully unlinked
            // from My Lio.
            if (IsSingle)
            {
                builder.AddContent(10, "Device");
                builder.OpenElement(11, "span");
                builder.AddAttribute(12, "class", "fw-bold mx-2");
                builder.AddContent(13, SenseDeviceName);
                builder.CloseElement();
                builder.AddContent(14, "was successfully unlinked from My Lio");
            }
            else
            {
                builder.AddContent(15, "All devices have been successfully unlinked from My Lio");
            }
            // Closes the text div, the column, the row and the message table row, in that order.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "d-table-row bg-light rounded-bottom-lg");
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "float-end px-4 my-3");
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "float-end mx-1");
            builder.OpenElement(22, "a");
            builder.AddAttribute(23, "href", "javascript:");
            // The parent's OnClose is passed through as given, so clicking Ok runs the parent's
            // handler with the mouse arguments.
            builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
            builder.AddAttribute(25, "class", "btn btn-primary one-row float-right pull-right");
            builder.AddAttribute(26, "role", "button");
            builder.AddAttribute(27, "aria-pressed", "true");
            builder.AddContent(28, "Ok");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }
    }
}
