/*
 * Renders a fixed message in a modal body saying that none of the selected devices are on the
 * connected local network, with an Ok button to close it. The component takes no parameters and
 * keeps no state, so every render gives the same output. Closing is left to Bootstrap: the Ok link
 * carries data-bs-dismiss="modal", so it works only when this markup sits inside a Bootstrap
 * modal. The link's href is "javascript:", so a click does not navigate away from the page.
 */
namespace Ixdalin.Link.Pages.ConfigureDevice
{
    using Blazored.FluentValidation;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.JSInterop;
    using Microsoft.AspNetCore.Builder;
    using Microsoft.AspNetCore.Hosting;
    using Microsoft.AspNetCore.Http;
    using Microsoft.Extensions.Configuration.UserSecrets;
    using Microsoft.Extensions.Hosting;


    using Ixdalin.Link.Models;
    using Ixdalin.Link.Utilities.Entities;

    using ElectronNET.API;
    using ElectronNET.API.Entities;

    using FluentValidation;

    using MediatR;

    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Components.Server;
    using Microsoft.AspNetCore.Components.Web.Virtualization;
    using Microsoft.AspNetCore.Diagnostics;
    using Microsoft.AspNetCore.HttpsPolicy;
    using Microsoft.Extensions.DependencyInjection;
    using Microsoft.Extensions.Logging;

    using Newtonsoft.Json;

    using NeoSmart.Caching.Sqlite;

    using Ixdalin.Link.DeviceManager;
    using Ixdalin.Link.Infrastructure.Helpers;
    using Ixdalin.Link.SenseDeviceAccessor;
    using System.Net.Sockets;
    using System.Security.Claims;


    public class ConfigureDeviceFailNoDevices : ComponentBase
    {
        /// <summary>
        /// The render tree is built by hand instead of from Razor markup. The whole body is emitted
        /// as one constant frame at sequence 0, so each re-render diffs to no change.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // AddMarkupContent inserts the string as raw HTML without escaping it. The embedded
            // line breaks and spaces are only whitespace between elements.
            builder.AddMarkupContent(0,
                "<div class=\"modal-body p-0 d-table\">" +
                "<div class=\"d-table-row\"><div class=\"row h4 my-5 py-5\"><div class=\"col my-5 py-5 text-center\"><div class=\"my-3\">\r\n" +
                "                    None of the selected devices are in the connected local network\r\n" +
                "                </div></div></div></div>\r\n" +
                "    <div class=\"d-table-row bg-light rounded-bottom-lg\"><div class=\"float-end px-4 my-3\"><div class=\"float-end mx-1\">" +
                "<a href=\"javascript:\" data-bs-dismiss=\"modal\" class=\"btn btn-primary one-row float-right pull-right\" role=\"button\" aria-pressed=\"true\">\r\n" +
                "                    Ok\r\n" +
                "                </a></div></div></div></div>");
        }
    }
}
