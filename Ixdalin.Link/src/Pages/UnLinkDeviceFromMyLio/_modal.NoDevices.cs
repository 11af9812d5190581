/*
 * Renders a fixed modal body saying every selected device is already unlinked, with an Ok button
 * that only closes the modal through Bootstrap's data-bs-dismiss. With no parameters, the body is
 * one unchanging markup frame at sequence 0.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Ixdalin.Link.Pages.UnLinkDeviceFromMyLio
{
    public class UnLinkDeviceFromMyLioFailNoDevices : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0,
                "<div class=\"modal-body p-0 d-table\">" +
                "<div class=\"d-table-row\"><div class=\"row h4 my-5 py-5\"><div class=\"col my-5 py-5 text-center mx-5 lh-base\">" +
                "<div class=\"my-3\">All selected devices are already unlinked from My Lio</div>" +
                "</div></div></div>" +
                "<div class=\"d-table-row bg-light rounded-bottom-lg\"><div class=\"float-end px-4 my-3\"><div class=\"float-end mx-1\">" +
                "<a href=\"javascript:\" data-bs-dismiss=\"modal\" class=\"btn btn-primary one-row float-right pull-right\" role=\"button\" aria-pressed=\"true\">Ok</a>" +
                "</div></div></div>" +
                "</div>");
        }
    }
}
