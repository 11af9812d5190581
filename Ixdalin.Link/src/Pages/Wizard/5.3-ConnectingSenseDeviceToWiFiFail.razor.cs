/*
 * Renders the wizard step shown after a WiFi connection attempt fails, asking again for the
 * password and, on WPA2 Enterprise networks, also a username. Each keystroke stores the typed text
 * in a private property and then calls a JavaScript function named EnableNextButton or
 * DisableNextButton, depending on whether the required fields are filled. After the first render,
 * JavaScript focuses the first input. Clicking Next packs the security type, SSID, credentials and
 * remember flag into a HomeWifiModel and passes it to the parent through OnClickNext. The rescan
 * link forwards its click to OnRescan.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Ixdalin.Link.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;

namespace Ixdalin.Link.Pages.Wizard;

public class _5_3_ConnectingSenseDeviceToWiFiFail : ComponentBase
{
    /// <summary>
    /// The parent receives the collected credentials here and decides what the wizard does next.
    /// </summary>
    [Parameter] public EventCallback<HomeWifiModel> OnClickNext { get; set; }
    [Parameter] public WifiSecurityEnum WifiSecurity { get; set; }

    /// <summary>
    /// Set only by the checkbox's onchange handler, so it stays false if the box is never toggled.
    /// </summary>
    public bool RememberPassword { get; set; }

    [Parameter] public string? SSID { get; set; }
    [Inject] private IJSRuntime JS { get; set; } = null!;
    /// <summary>
    /// These stay null until the first input event, and SetNextStatus treats null the same as
    /// blank.
    /// </summary>
    private string? UserName { get; set; }
    private string? Password { get; set; }
    [Parameter] public EventCallback<MouseEventArgs> OnRescan { get; set; }

    /// <summary>
    /// Controls both the extra username field and the wording of the prompt and checkbox label.
    /// </summary>
    private bool IsEnterprise => WifiSecurity == WifiSecurityEnum.Wpa2Enterprise;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // With Wpa2Enterprise the prompt reads "Enter username and password for WiFi". Otherwise
        // the empty string leaves two spaces in the markup, which HTML collapses to one.
        var usernameText = IsEnterprise ? "username and" : "";

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "modal-body-with-caption p-0 d-table");

        builder.OpenComponent<ProgressPanel>(2);
        // The value 3 is passed through unchanged to ProgressPanel's State parameter.
        builder.AddComponentParameter(3, "State", 3);
        builder.CloseComponent();
        builder.AddMarkupContent(4, "\r\n    ");

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "d-table-row");
        builder.AddMarkupContent(7,
            "<div class=\"row h4 mb-3 mt-5\"><div class=\"col text-center text-danger\">\r\n                Connection failed\r\n            </div></div>\r\n        ");

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "row fs-1 mb-3");
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "col text-center");
        builder.AddMarkupContent(12, "\r\n                Enter ");
        builder.AddContent(13, usernameText);
        builder.AddMarkupContent(14, " password for WiFi\r\n            ");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(15, "\r\n        ");

        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "text-center h5");
        builder.AddContent(18, SSID);
        builder.CloseElement();
        builder.AddMarkupContent(19, "\r\n        ");

        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "text-center fs-0 mb-2");
        builder.OpenElement(22, "a");
        builder.AddAttribute(23, "class", "text-decoration-underline");
        // The "javascript:" href stops the anchor from navigating, so the click only raises the
        // parent's OnRescan callback.
        builder.AddAttribute(24, "href", "javascript:");
        builder.AddAttribute(25, "onclick", EventCallback.Factory.Create(this, OnRescan));
        builder.AddContent(26, "choose another WiFi network");
        builder.CloseElement();
        builder.AddMarkupContent(27, ".\r\n        ");
        builder.CloseElement();

        // Sequence numbers 28–37 stay fixed inside the conditional, so Blazor's diff still matches
        // the elements after it whether or not this block is emitted.
        if (IsEnterprise)
        {
            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "class", "text-center fs-1 mb-3");
            builder.OpenElement(30, "input");
            builder.AddAttribute(31, "class", "form-control mx-auto");
            builder.AddAttribute(32, "style", "max-width:300px;");
            builder.AddAttribute(33, "type", "text");
            // oninput fires on every keystroke, so the Next button's state follows the typing
            // instead of waiting for the field to lose focus.
            builder.AddAttribute(34, "oninput",
                EventCallback.Factory.Create<ChangeEventArgs>(this, async args => await SetUsername(args.Value)));
            builder.AddAttribute(35, "value", "");
            builder.AddAttribute(36, "id", "Username");
            builder.AddAttribute(37, "placeholder", "Username");
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.OpenElement(38, "div");
        builder.AddAttribute(39, "class", "text-center fs-1 mb-3");
        builder.OpenElement(40, "input");
        builder.AddAttribute(41, "class", "form-control mx-auto");
        builder.AddAttribute(42, "style", "max-width:300px;");
        builder.AddAttribute(43, "type", "password");
        builder.AddAttribute(44, "oninput",
            EventCallback.Factory.Create<ChangeEventArgs>(this, async args => await SetPassword(args.Value)));
        builder.AddAttribute(45, "value", "");
        builder.AddAttribute(46, "id", "Password");
        builder.AddAttribute(47, "placeholder", "Password");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(48, "\r\n        ");

        builder.OpenElement(49, "div");
        builder.AddAttribute(50, "class", "text-center fs-1 mb-5 pb-4");
        builder.OpenElement(51, "div");
        builder.AddAttribute(52, "class", "form-check float-start");
        builder.AddAttribute(53, "style", "margin-left: 38%;");
        builder.OpenElement(54, "input");
        builder.AddAttribute(55, "class", "form-check-input");
        builder.AddAttribute(56, "id", "rememberPassword");
        builder.AddAttribute(57, "type", "checkbox");
        builder.AddAttribute(58, "value", "");
        // For a checkbox, Blazor supplies ChangeEventArgs.Value as a bool, which CheckboxClicked
        // casts directly.
        builder.AddAttribute(59, "onchange",
            EventCallback.Factory.Create<ChangeEventArgs>(this, args => CheckboxClicked(args.Value)));
        builder.CloseElement();
        builder.AddMarkupContent(60, "\r\n                ");
        builder.OpenElement(61, "label");
        builder.AddAttribute(62, "class", "form-check-label");
        builder.AddAttribute(63, "for", "rememberPassword");
        builder.AddMarkupContent(64, "\r\n                    Remember ");
        builder.AddContent(65, usernameText);
        builder.AddMarkupContent(66, " password\r\n                ");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(67, "\r\n    ");

        builder.OpenElement(68, "div");
        builder.AddAttribute(69, "class", "d-table-cell align-middle bg-light rounded-bottom-lg");
        builder.OpenElement(70, "div");
        builder.AddAttribute(71, "class", "row px-4 my-3");
        builder.OpenElement(72, "div");
        builder.AddAttribute(73, "class", "col");
        builder.OpenElement(74, "button");
        builder.AddAttribute(75, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ClickNext));
        // Next renders disabled, and the only code here that can change that is the JavaScript
        // call in SetNextStatus.
        builder.AddAttribute(76, "disabled");
        builder.AddAttribute(77, "class", "btn btn-primary next-button");
        builder.AddContent(78, "Next");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Focus is set once, after the first render, because the inputs must exist in the DOM
        // before JavaScript can find them by id. The ids passed match the "Username" and
        // "Password" ids rendered above.
        if (firstRender)
        {
            if (WifiSecurity == WifiSecurityEnum.Wpa2Enterprise)
                await JS.InvokeVoidAsync("FocusOnField", "Username");
            else
                await JS.InvokeVoidAsync("FocusOnField", "Password");
        }

        await base.OnAfterRenderAsync(firstRender);
    }

    private void CheckboxClicked(object? checkedValue)
    {
        RememberPassword = (bool) checkedValue!;
    }

    protected async Task ClickNext()
    {
        // A new model is built on each click from the current values, so UserName can be null on
        // non-enterprise networks, and on enterprise ones if only the password was typed.
        await OnClickNext.InvokeAsync(new HomeWifiModel
        {
            WifiSecurity = WifiSecurity, SSID = SSID, UserName = UserName, Password = Password,
            RememberPassword = RememberPassword
        });
    }

    private async Task SetUsername(object? value)
    {
        // The value is the input's current text, so each event replaces the whole stored username.
        UserName = value!.ToString();

        await SetNextStatus();
    }

    private async Task SetPassword(object? value)
    {
        // Only the stored Password is updated; the input keeps its own text.
        Password = value!.ToString();

        await SetNextStatus();
    }

    private async Task SetNextStatus()
    {
        // && binds tighter than ||, so a username is required only on Wpa2Enterprise. Example: an
        // enterprise network with Password "abc" and UserName " " calls DisableNextButton. With
        // UserName "bob" it calls EnableNextButton.
        if (string.IsNullOrWhiteSpace(Password) ||
            WifiSecurity == WifiSecurityEnum.Wpa2Enterprise && string.IsNullOrWhiteSpace(UserName))
            await JS.InvokeVoidAsync("DisableNextButton");
        else
            await JS.InvokeVoidAsync("EnableNextButton");
    }
}
