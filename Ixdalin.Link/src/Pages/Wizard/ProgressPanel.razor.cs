/*
 * Renders the four-step wizard header, Select device, Authorize, Connect and Done, whose styling
 * follows the State parameter. BuildRenderTree opens the outer list and calls RenderStep once per
 * step. StepClass turns a step number into "active", "done" or an empty class by comparing it with
 * State.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Ixdalin.Link.Pages.Wizard
{
    public class ProgressPanel : ComponentBase
    {
        [Parameter]
        public int State { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "rounded-top-lg pt-2 ps-4 pe-6 bg-light d-table-caption");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "theme-wizard h-100");
            builder.OpenElement(4, "ul");
            builder.AddAttribute(5, "class", "nav justify-content-between nav-wizard");

            // The first step always carries "active". It adds a second "active" when State is 1
            // and "done" for any other State, including 0.
            RenderStep(builder, 6, "nav-link active fw-semi-bold " + (State == 1 ? "active" : "done"), "fa-list-ul", "Select device");
            RenderStep(builder, 7, "nav-link fw-semi-bold " + StepClass(2), "fa-lock", "Authorize");
            RenderStep(builder, 8, "nav-link fw-semi-bold " + StepClass(3), "fa-wifi", "Connect");
            RenderStep(builder, 9, "nav-link fw-semi-bold " + StepClass(4), "fa-check", "Done");

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// For State 3, step 2 gets "done", step 3 gets "active" and step 4 gets an empty class.
        /// For State 0, steps 2 to 4 all stay unmarked.
        /// </summary>
        private string StepClass(int step) => State == step ? "active" : State > step ? "done" : "";

        private static void RenderStep(RenderTreeBuilder builder, int sequence, string linkClass, string icon, string label)
        {
            // Each step sits in a region opened at the caller's sequence, 6 to 9. Inside it the
            // numbers 0 to 6 restart, so they can repeat across the four calls without confusing
            // the diff.
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "li");
            builder.AddAttribute(1, "class", "nav-item");
            builder.OpenElement(2, "span");
            builder.AddAttribute(3, "class", linkClass);
            builder.AddAttribute(4, "data-wizard-step", "data-wizard-step");
            // The icon name becomes one class in a Font Awesome "fas" class list inside a static
            // markup frame.
            builder.AddMarkupContent(5, "<span class=\"nav-item-circle-parent\"><span class=\"nav-item-circle\"><span class=\"fas " + icon + "\"></span></span></span>");
            builder.AddMarkupContent(6, "<span class=\"d-none d-md-block mt-1 fs--1\">" + label + "</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }
    }
}
