#pragma warning disable 1591

namespace Ixdalin.Link.Pages.ConfigureDevice
{
    #line default
    #line hidden
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Forms;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.JSInterop;
    using Ixdalin.Link.Models;
    #nullable restore
    #line 1 "Pages/ConfigureDevice/ConfigureDevice.razor"
    using Ixdalin.Link.Components;

#line default
#line hidden
#nullable disable
    public partial class ConfigureDevice : Microsoft.AspNetCore.Components.ComponentBase
    {
        #pragma warning disable 1998
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "modal-body p-0 d-table");
            __builder.AddAttribute(2, "id", "pnlConfigureDevice");
            __builder.AddMarkupContent(3, "<div style=\"height: 70px;\" class=\"rounded-top-lg pt-4 ps-4 pe-6 bg-light d-table-caption h5\">\r\n        Device configuration\r\n    </div>\r\n    ");
            __builder.OpenElement(4, "div");
            __builder.AddAttribute(5, "class", "d-table-row");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Forms.EditForm>(6);
            __builder.AddComponentParameter(7, "EditContext", (object)EC);
            __builder.AddComponentParameter(8, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Forms.EditContext>)((context) => (__builder2) => {
                __builder2.OpenComponent<Blazored.FluentValidation.FluentValidationValidator>(9);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(10, "\r\n            ");
                __builder2.OpenElement(11, "div");
                __builder2.AddAttribute(12, "class", "row px-5 mt-3");
                __builder2.OpenElement(13, "div");
                __builder2.AddAttribute(14, "class", "col-3 form-check mt-2");
                __builder2.AddMultipleAttributes(15, (System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, object>>)(!IsSingle ? NameAttributes : EmptyAttribute));
                __builder2.OpenComponent<Microsoft.AspNetCore.Components.Forms.InputCheckbox>(16);
                __builder2.AddMultipleAttributes(17, (System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, object>>)(!IsSingle ? DisabledAttribute : EmptyAttribute));
                __builder2.AddAttribute(18, "id", "chkDeviceName");
                __builder2.AddAttribute(19, "class", "form-check-input fs-0");
                __builder2.AddAttribute(20, "data-change-property", "prop_name");
                __builder2.AddAttribute(21, "Value", Model.NameChange);
                __builder2.AddAttribute(22, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Model.NameChange = __value, Model.NameChange)));
                __builder2.AddAttribute(23, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.Boolean>>)(() => Model.NameChange));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(24, "\r\n                    ");
                __builder2.AddMarkupContent(25, "<label class=\"form-check-label fs-0\" for=\"chkDeviceName\">Name</label>");
                __builder2.CloseElement();
                __builder2.AddMarkupContent(26, "\r\n                ");
                __builder2.OpenElement(27, "div");
                __builder2.AddAttribute(28, "class", "col-7 px-0 text-secondary");
                __builder2.OpenComponent<Microsoft.AspNetCore.Components.Forms.InputText>(29);
                __builder2.AddAttribute(30, "id", "name");
                __builder2.AddAttribute(31, "maxlength", "24");
                __builder2.AddAttribute(32, "placeholder", "Name");
                __builder2.AddAttribute(33, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, async (Microsoft.AspNetCore.Components.ChangeEventArgs eventArgs) => { await OnSetName(eventArgs.Value); }));
                __builder2.AddAttribute(34, "class", "form-control prop_name");
                __builder2.AddAttribute(35, "disabled", true);
                __builder2.AddAttribute(36, "style", "max-width:300px;");
                __builder2.AddAttribute(37, "Value", Model.Name);
                __builder2.AddAttribute(38, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Model.Name = __value, Model.Name)));
                __builder2.AddAttribute(39, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => Model.Name));
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(40, "\r\n            ");
                __builder2.OpenElement(41, "div");
                __builder2.AddAttribute(42, "class", "row px-5 mt-2");
                __builder2.OpenElement(43, "div");
                __builder2.AddAttribute(44, "class", "col-3 form-check");
                __builder2.OpenComponent<Microsoft.AspNetCore.Components.Forms.InputCheckbox>(45);
                __builder2.AddAttribute(46, "id", "chkLedInterval");
                __builder2.AddAttribute(47, "class", "form-check-input fs-0");
                __builder2.AddAttribute(48, "data-change-property", "prop_LedInterval");
                __builder2.AddAttribute(49, "Value", Model.LedIntervalChange);
                __builder2.AddAttribute(50, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Model.LedIntervalChange = __value, Model.LedIntervalChange)));
                __builder2.AddAttribute(51, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.Boolean>>)(() => Model.LedIntervalChange));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(52, "\r\n                    ");
                __builder2.AddMarkupContent(53, "<label class=\"form-check-label fs-0\" for=\"chkLedInterval\">\r\n                        LED interval\r\n                    </label>");
                __builder2.CloseElement();
                __builder2.AddMarkupContent(54, "\r\n                ");
                __builder2.OpenElement(55, "div");
                __builder2.AddAttribute(56, "class", "col-7 px-0 text-secondary");
                __builder2.OpenElement(57, "div");
                __builder2.AddAttribute(58, "class", "form-check mb-0");
                __Blazor.Ixdalin.Link.Pages.ConfigureDevice.ConfigureDevice.TypeInference.CreateIxdalin_Link_Components_InputRadio_0(__builder2, 59, 60, 
#nullable restore
#line 95 "Pages/ConfigureDevice/ConfigureDevice.razor"
                                                                    "Every"

#line default
#line hidden
#nullable disable
                , 61, "form-check-input prop_LedInterval", 62, 
#nullable restore
#line 98 "Pages/ConfigureDevice/ConfigureDevice.razor"
                                                            true

#line default
#line hidden
#nullable disable
                , 63, "rbLedIntervalEvery", 64, "rbLedInterval", 65, "prop_LedIntervalEvery", 66, 
#nullable restore
#line 102 "Pages/ConfigureDevice/ConfigureDevice.razor"
                                             Model.LedIntervalType

#line default
#line hidden
#nullable disable
                , 67, Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Model.LedIntervalType = __value, Model.LedIntervalType)), 68, (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => Model.LedIntervalType));
                __builder2.AddMarkupContent(69, "\r\n                        ");
                __builder2.AddMarkupContent(70, "<label class=\"form-check-label\" for=\"rbLedIntervalEvery\">\r\n                            Every\r\n                        </label>\r\n                        ");
                __Blazor.Ixdalin.Link.Pages.ConfigureDevice.ConfigureDevice.TypeInference.CreateInputSelect_1(__builder2, 71, 72, "cmbLedInterval", 73, 
#nullable restore
#line 106 "Pages/ConfigureDevice/ConfigureDevice.razor"
                                  true

#line default
#line hidden
#nullable disable
                , 74, "width: 80px;", 75, "form-select form-select-sm d-table-cell mx-2 prop_LedIntervalEvery", 76, 
#nullable restore
#line 109 "Pages/ConfigureDevice/ConfigureDevice.razor"
                                              Model.LedIntervalEvery

#line default
#line hidden
#nullable disable
                , 77, Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Model.LedIntervalEvery = __value, Model.LedIntervalEvery)), 78, (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => Model.LedIntervalEvery), 79, (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    #nullable restore
                    #line 111 "Pages/ConfigureDevice/ConfigureDevice.razor"
                     for (int i = 5; i <= 60; i += 5)
                    {

#line default
#line hidden
#nullable disable
                    __builder3.OpenElement(80, "option");
                    __builder3.AddAttribute(81, "value", 
                    #nullable restore
                    #line 113 "Pages/ConfigureDevice/ConfigureDevice.razor"
                             i

#line default
#line hidden
#nullable disable
                    );
                    __builder3.AddContent(82, 
                    #nullable restore
                    #line 113 "Pages/ConfigureDevice/ConfigureDevice.razor"
                                        i

#line default
#line hidden
#nullable disable
                    );
                    __builder3.CloseElement();
                    #nullable restore
                    #line 114 "Pages/ConfigureDevice/ConfigureDevice.razor"
                    }

#line default
#line hidden
#nullable disable
                }
                ));
                __builder2.AddMarkupContent(83, "\r\n                        ");
                __builder2.AddMarkupContent(84, "<label class=\"form-check-label\">\r\n                            minutes\r\n                        </label>");
                __builder2.CloseElement();
                __builder2.AddMarkupContent(85, "\r\n                    ");
                __builder2.OpenElement(86, "div");
                __builder2.AddAttribute(87, "class", "form-check mb-0");
                __Blazor.Ixdalin.Link.Pages.ConfigureDevice.ConfigureDevice.TypeInference.CreateIxdalin_Link_Components_InputRadio_2(__builder2, 88, 89, 
#nullable restore
#line 123 "Pages/ConfigureDevice/ConfigureDevice.razor"
                                                                      "AlwaysOn"

#line default
#line hidden
#nullable disable
                , 90, "form-check-input prop_LedInterval", 91, 
#nullable restore
#line 126 "Pages/ConfigureDevice/ConfigureDevice.razor"
                                                              true

#line default
#line hidden
#nullable disable
                , 92, "rbLedIntervalAlwaysOn", 93, "rbLedInterval", 94, "prop_LedIntervalEvery", 95, 
#nullable restore
#line 130 "Pages/ConfigureDevice/ConfigureDevice.razor"
                                               Model.LedIntervalType

#line default
#line hidden
#nullable disable
                , 96, Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Model.LedIntervalType = __value, Model.LedIntervalType)), 97, (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => Model.LedIntervalType));
                __builder2.AddMarkupContent(98, "\r\n                        ");
                __builder2.AddMarkupContent(99, "<label class=\"form-check-label\" for=\"rbLedIntervalAlwaysOn\">\r\n                            Always on\r\n                        </label>\r\n                        <div class=\"far fa-question-circle align-middle prop_LedInterval ms-2\" disabled=\"true\" data-bs-container=\"#pnlConfigureDevice\" data-bs-toggle=\"tooltip\" data-bs-placement=\"right\" data-bs-original-title=\"This function influences the accuracy of measurements regarding to Temperature, Relative Humidity & Light. Therefore we cannot guarantee correct values of these affected sensors. We advice to only enable this setting when necessary due to specific regulations regarding the visibility of CO2 feedback in public environments.\"></div>");
                __builder2.CloseElement();
                __builder2.AddMarkupContent(100, "\r\n                    ");
                __builder2.OpenElement(101, "div");
                __builder2.AddAttribute(102, "class", "form-check mb-0");
                __Blazor.Ixdalin.Link.Pages.ConfigureDevice.ConfigureDevice.TypeInference.CreateIxdalin_Link_Components_InputRadio_3(__builder2, 103, 104, 
#nullable restore
#line 140 "Pages/ConfigureDevice/ConfigureDevice.razor"
                                                                       "AlwaysOff"

#line default
#line hidden
#nullable disable
                , 105, "form-check-input prop_LedInterval", 106, 
#nullable restore
#line 143 "Pages/ConfigureDevice/ConfigureDevice.razor"
                                                              true

#line default
#line hidden
#nullable disable
                , 107, "rbLedIntervalAlwaysOff", 108, "rbLedInterval", 109, "prop_LedIntervalEvery", 110, 
#nullable restore
#line 147 "Pages/ConfigureDevice/ConfigureDevice.razor"
                                               Model.LedIntervalType

#line default
#line hidden
#nullable disable
                , 111, Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Model.LedIntervalType = __value, Model.LedIntervalType)), 112, (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => Model.LedIntervalType));
                __builder2.AddMarkupContent(113, "\r\n                        ");
                __builder2.AddMarkupContent(114, "<label class=\"form-check-label\" for=\"rbLedIntervalAlwaysOff\">\r\n                            Always off\r\n                        </label>");
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(115, "\r\n            ");
                __builder2.OpenElement(116, "div");
                __builder2.AddAttribute(117, "class", "row px-5 mt-2");
                __builder2.OpenElement(118, "div");
                __builder2.AddAttribute(119, "class", "col-3 form-check");
                __builder2.OpenComponent<Microsoft.AspNetCore.Components.Forms.InputCheckbox>(120);
                __builder2.AddAttribute(121, "id", "chkLedIntensity");
                __builder2.AddAttribute(122, "class", "form-check-input fs-0");
                __builder2.AddAttribute(123, "data-change-property", "prop_LedIntensity");
                __builder2.AddAttribute(124, "Value", Model.LedIntensityChange);
                __builder2.AddAttribute(125, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Model.LedIntensityChange = __value, Model.LedIntensityChange)));
                __builder2.AddAttribute(126, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.Boolean>>)(() => Model.LedIntensityChange));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(127, "\r\n                    ");
                __builder2.AddMarkupContent(128, "<label class=\"form-check-label fs-0\" for=\"chkLedIntensity\">\r\n                        LED intensity\r\n                    </label>");
                __builder2.CloseElement();
                __builder2.AddMarkupContent(129, "\r\n                ");
                __builder2.OpenElement(130, "div");
                __builder2.AddAttribute(131, "class", "col-7 text-secondary");
                __builder2.OpenElement(132, "div");
                __builder2.AddAttribute(133, "class", "row");
                __builder2.OpenElement(134, "div");
                __builder2.AddAttribute(135, "class", "col-5 px-0");
                __Blazor.Ixdalin.Link.Pages.ConfigureDevice.ConfigureDevice.TypeInference.CreateInputSelect_4(__builder2, 136, 137, "cmbLedIntensity", 138, "width: 140px;", 139, 
#nullable restore
#line 172 "Pages/ConfigureDevice/ConfigureDevice.razor"
                                                             true

#line default
#line hidden
#nullable disable
                , 140, "form-select form-select-sm d-table-cell prop_LedIntensity", 141, 
#nullable restore
#line 175 "Pages/ConfigureDevice/ConfigureDevice.razor"
                                                            Model.LedIntensity

#line default
#line hidden
#nullable disable
                , 142, Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Model.LedIntensity = __value, Model.LedIntensity)), 143, (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => Model.LedIntensity), 144, (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    #nullable restore
                    #line 177 "Pages/ConfigureDevice/ConfigureDevice.razor"
                     for (int i = 10; i <= 100; i += 10)
                    {

#line default
#line hidden
#nullable disable
                    __builder3.OpenElement(145, "option");
                    __builder3.AddAttribute(146, "value", 
                    #nullable restore
                    #line 179 "Pages/ConfigureDevice/ConfigureDevice.razor"
                             i

#line default
#line hidden
#nullable disable
                    );
                    __builder3.AddContent(147, 
                    #nullable restore
                    #line 179 "Pages/ConfigureDevice/ConfigureDevice.razor"
                                        i

#line default
#line hidden
#nullable disable
                    );
                    __builder3.AddContent(148, "%");
                    __builder3.CloseElement();
                    #nullable restore
                    #line 180 "Pages/ConfigureDevice/ConfigureDevice.razor"
                    }

#line default
#line hidden
#nullable disable
                }
                ));
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(149, "\r\n            ");
                __builder2.OpenElement(150, "div");
                __builder2.AddAttribute(151, "class", "row px-5 mt-2");
                __builder2.OpenElement(152, "div");
                __builder2.AddAttribute(153, "class", "col-3 form-check");
                __builder2.OpenComponent<Microsoft.AspNetCore.Components.Forms.InputCheckbox>(154);
                __builder2.AddAttribute(155, "id", "chkSensors");
                __builder2.AddAttribute(156, "class", "form-check-input fs-0");
                __builder2.AddAttribute(157, "data-change-property", "prop_Sensors");
                __builder2.AddAttribute(158, "Value", Model.SensorsChange);
                __builder2.AddAttribute(159, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Model.SensorsChange = __value, Model.SensorsChange)));
                __builder2.AddAttribute(160, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.Boolean>>)(() => Model.SensorsChange));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(161, "\r\n                    ");
                __builder2.AddMarkupContent(162, "<label class=\"form-check-label fs-0\" for=\"chkSensors\">\r\n                        Sensors\r\n                    </label>");
                __builder2.CloseElement();
                __builder2.AddMarkupContent(163, "\r\n                ");
                __builder2.OpenElement(164, "div");
                __builder2.AddAttribute(165, "class", "col-7 px-0 text-secondary");
                __builder2.OpenElement(166, "div");
                __builder2.AddAttribute(167, "class", "form-check mb-0");
                __Blazor.Ixdalin.Link.Pages.ConfigureDevice.ConfigureDevice.TypeInference.CreateIxdalin_Link_Components_InputRadio_5(__builder2, 168, 169, 
#nullable restore
#line 205 "Pages/ConfigureDevice/ConfigureDevice.razor"
                                                          "OnlyCO2"

#line default
#line hidden
#nullable disable
                , 170, "form-check-input prop_Sensors", 171, 
#nullable restore
#line 208 "Pages/ConfigureDevice/ConfigureDevice.razor"
                                          true

#line default
#line hidden
#nullable disable
                , 172, "rbSensorsOnlyCO2", 173, "prop_SelectedSensors", 174, "rbSensors", 175, 
#nullable restore
#line 212 "Pages/ConfigureDevice/ConfigureDevice.razor"
                                  Model.SensorType

#line default
#line hidden
#nullable disable
                , 176, Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Model.SensorType = __value, Model.SensorType)), 177, (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => Model.SensorType));
                __builder2.AddMarkupContent(178, "\r\n                        ");
                __builder2.AddMarkupContent(179, "<label class=\"form-check-label\" for=\"rbSensorsOnlyCO2\">\r\n                            Only CO2\r\n                        </label>");
                __builder2.CloseElement();
                __builder2.AddMarkupContent(180, "\r\n                    ");
                __builder2.OpenElement(181, "div");
                __builder2.AddAttribute(182, "class", "form-check mb-0");
                __Blazor.Ixdalin.Link.Pages.ConfigureDevice.ConfigureDevice.TypeInference.CreateIxdalin_Link_Components_InputRadio_6(__builder2, 183, 184, 
#nullable restore
#line 218 "Pages/ConfigureDevice/ConfigureDevice.razor"
                                                              "ComfortIndex"

#line default
#line hidden
#nullable disable
                , 185, "form-check-input prop_Sensors", 186, 
#nullable restore
#line 221 "Pages/ConfigureDevice/ConfigureDevice.razor"
                                          true

#line default
#line hidden
#nullable disable
                , 187, "rbSensorsComfortIndex", 188, "prop_SelectedSensors", 189, "rbSensors", 190, 
#nullable restore
#line 225 "Pages/ConfigureDevice/ConfigureDevice.razor"
                                  Model.SensorType

#line default
#line hidden
#nullable disable
                , 191, Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Model.SensorType = __value, Model.SensorType)), 192, (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => Model.SensorType));
                __builder2.AddMarkupContent(193, "\r\n                        ");
                __builder2.AddMarkupContent(194, "<label class=\"form-check-label\" for=\"rbSensorsComfortIndex\">\r\n                            Comfort Index\r\n                        </label>");
                __builder2.CloseElement();
                __builder2.AddMarkupContent(195, "\r\n                    ");
                __builder2.OpenElement(196, "div");
                __builder2.AddAttribute(197, "class", "form-check mb-0");
                __Blazor.Ixdalin.Link.Pages.ConfigureDevice.ConfigureDevice.TypeInference.CreateIxdalin_Link_Components_InputRadio_7(__builder2, 198, 199, 
#nullable restore
#line 231 "Pages/ConfigureDevice/ConfigureDevice.razor"
                                                                      "SelectedSensors"

#line default
#line hidden
#nullable disable
                , 200, "form-check-input float-start prop_Sensors", 201, 
#nullable restore
#line 234 "Pages/ConfigureDevice/ConfigureDevice.razor"
                                                    true

#line default
#line hidden
#nullable disable
                , 202, "rbSensorsSelectedSensors", 203, "prop_SelectedSensors", 204, "rbSensors", 205, 
#nullable restore
#line 238 "Pages/ConfigureDevice/ConfigureDevice.razor"
                                            Model.SensorType

#line default
#line hidden
#nullable disable
                , 206, Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Model.SensorType = __value, Model.SensorType)), 207, (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => Model.SensorType));
                __builder2.AddMarkupContent(208, "\r\n                        ");
                __builder2.AddMarkupContent(209, "<label class=\"form-check-label float-start pe-3\" for=\"rbSensorsSelectedSensors\">\r\n                            Selected sensors\r\n                        </label>\r\n                        ");
                __builder2.OpenElement(210, "div");
                __builder2.AddAttribute(211, "class", "border border-1 border-300 rounded-2 float-start px-3 ms-3 pt-2");
                __builder2.OpenElement(212, "div");
                __builder2.AddAttribute(213, "class", "form-check mb-0");
                __builder2.OpenComponent<Microsoft.AspNetCore.Components.Forms.InputCheckbox>(214);
                __builder2.AddAttribute(215, "class", "form-check-input prop_SelectedSensors");
                __builder2.AddAttribute(216, "disabled", true);
                __builder2.AddAttribute(217, "id", "chkSensorTemperature");
                __builder2.AddAttribute(218, "name", "chkSensors");
                __builder2.AddAttribute(219, "Value", Model.Temperature);
                __builder2.AddAttribute(220, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Model.Temperature = __value, Model.Temperature)));
                __builder2.AddAttribute(221, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.Boolean>>)(() => Model.Temperature));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(222, "\r\n                                ");
                __builder2.AddMarkupContent(223, "<label class=\"form-check-label\" for=\"chkSensorTemperature\">Temperature</label>");
                __builder2.CloseElement();
                __builder2.AddMarkupContent(224, "\r\n                            ");
                __builder2.OpenElement(225, "div");
                __builder2.AddAttribute(226, "class", "form-check mb-0");
                __builder2.OpenComponent<Microsoft.AspNetCore.Components.Forms.InputCheckbox>(227);
                __builder2.AddAttribute(228, "class", "form-check-input prop_SelectedSensors");
                __builder2.AddAttribute(229, "disabled", true);
                __builder2.AddAttribute(230, "id", "chkSensorH2O");
                __builder2.AddAttribute(231, "name", "chkSensors");
                __builder2.AddAttribute(232, "Value", Model.H2o);
                __builder2.AddAttribute(233, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Model.H2o = __value, Model.H2o)));
                __builder2.AddAttribute(234, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.Boolean>>)(() => Model.H2o));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(235, "\r\n                                ");
                __builder2.AddMarkupContent(236, "<label class=\"form-check-label\" for=\"chkSensorH2O\">H2O</label>");
                __builder2.CloseElement();
                __builder2.AddMarkupContent(237, "\r\n                            ");
                __builder2.OpenElement(238, "div");
                __builder2.AddAttribute(239, "class", "form-check mb-0");
                __builder2.OpenComponent<Microsoft.AspNetCore.Components.Forms.InputCheckbox>(240);
                __builder2.AddAttribute(241, "class", "form-check-input prop_SelectedSensors");
                __builder2.AddAttribute(242, "disabled", true);
                __builder2.AddAttribute(243, "id", "chkSensorVOC");
                __builder2.AddAttribute(244, "name", "chkSensors");
                __builder2.AddAttribute(245, "Value", Model.Voc);
                __builder2.AddAttribute(246, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Model.Voc = __value, Model.Voc)));
                __builder2.AddAttribute(247, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.Boolean>>)(() => Model.Voc));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(248, "\r\n                                ");
                __builder2.AddMarkupContent(249, "<label class=\"form-check-label\" for=\"chkSensorVOC\">VOC</label>");
                __builder2.CloseElement();
                __builder2.AddMarkupContent(250, "\r\n                            ");
                __builder2.OpenElement(251, "div");
                __builder2.AddAttribute(252, "class", "form-check mb-0");
                __builder2.OpenComponent<Microsoft.AspNetCore.Components.Forms.InputCheckbox>(253);
                __builder2.AddAttribute(254, "class", "form-check-input prop_SelectedSensors");
                __builder2.AddAttribute(255, "disabled", true);
                __builder2.AddAttribute(256, "id", "chkSensorCO2");
                __builder2.AddAttribute(257, "name", "chkSensors");
                __builder2.AddAttribute(258, "Value", Model.Co2);
                __builder2.AddAttribute(259, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Model.Co2 = __value, Model.Co2)));
                __builder2.AddAttribute(260, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.Boolean>>)(() => Model.Co2));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(261, "\r\n                                ");
                __builder2.AddMarkupContent(262, "<label class=\"form-check-label\" for=\"chkSensorCO2\">CO2</label>");
                __builder2.CloseElement();
                __builder2.AddMarkupContent(263, "\r\n                            ");
                __builder2.OpenElement(264, "div");
                __builder2.AddAttribute(265, "class", "form-check mb-0");
                __builder2.OpenComponent<Microsoft.AspNetCore.Components.Forms.InputCheckbox>(266);
                __builder2.AddAttribute(267, "class", "form-check-input prop_SelectedSensors");
                __builder2.AddAttribute(268, "disabled", true);
                __builder2.AddAttribute(269, "id", "chkSensorIllumination");
                __builder2.AddAttribute(270, "name", "chkSensors");
                __builder2.AddAttribute(271, "Value", Model.Lux);
                __builder2.AddAttribute(272, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Model.Lux = __value, Model.Lux)));
                __builder2.AddAttribute(273, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.Boolean>>)(() => Model.Lux));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(274, "\r\n                                ");
                __builder2.AddMarkupContent(275, "<label class=\"form-check-label\" for=\"chkSensorIllumination\">Illumination</label>");
                __builder2.CloseElement();
                __builder2.AddMarkupContent(276, "\r\n                            ");
                __builder2.OpenElement(277, "div");
                __builder2.AddAttribute(278, "class", "form-check mb-0");
                __builder2.OpenComponent<Microsoft.AspNetCore.Components.Forms.InputCheckbox>(279);
                __builder2.AddAttribute(280, "class", "form-check-input prop_SelectedSensors");
                __builder2.AddAttribute(281, "disabled", true);
                __builder2.AddAttribute(282, "id", "chkSensorSound");
                __builder2.AddAttribute(283, "name", "chkSensors");
                __builder2.AddAttribute(284, "Value", Model.Noise);
                __builder2.AddAttribute(285, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Model.Noise = __value, Model.Noise)));
                __builder2.AddAttribute(286, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.Boolean>>)(() => Model.Noise));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(287, "\r\n                                ");
                __builder2.AddMarkupContent(288, "<label class=\"form-check-label\" for=\"chkSensorSound\">Sound</label>");
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(289, "\r\n            ");
                __builder2.OpenElement(290, "div");
                __builder2.AddAttribute(291, "class", "row px-5 my-3");
                __builder2.OpenElement(292, "div");
                __builder2.AddAttribute(293, "class", "col-3 form-check");
                __builder2.OpenComponent<Microsoft.AspNetCore.Components.Forms.InputCheckbox>(294);
                __builder2.AddAttribute(295, "id", "chkCO2Thresholds");
                __builder2.AddAttribute(296, "class", "form-check-input fs-0");
                __builder2.AddAttribute(297, "data-change-property", "prop_CO2Thresholds");
                __builder2.AddAttribute(298, "Value", Model.CO2ThresholdsChange);
                __builder2.AddAttribute(299, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Model.CO2ThresholdsChange = __value, Model.CO2ThresholdsChange)));
                __builder2.AddAttribute(300, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.Boolean>>)(() => Model.CO2ThresholdsChange));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(301, "\r\n                    ");
                __builder2.AddMarkupContent(302, "<label class=\"form-check-label fs-0\" for=\"chkCO2Thresholds\">\r\n                        CO2 thresholds\r\n                    </label>");
                __builder2.CloseElement();
                __builder2.AddMarkupContent(303, "\r\n                ");
                __builder2.OpenElement(304, "div");
                __builder2.AddAttribute(305, "class", "col-7 text-secondary");
                __builder2.OpenElement(306, "div");
                __builder2.AddAttribute(307, "class", "row");
                __builder2.AddMarkupContent(308, "<div class=\"col-4 prop_CO2Thresholds px-0\" disabled=\"disabled\">\r\n                            Threshold orange:\r\n                        </div>\r\n                        ");
                __builder2.OpenElement(309, "div");
                __builder2.AddAttribute(310, "class", "col-5");
                __Blazor.Ixdalin.Link.Pages.ConfigureDevice.ConfigureDevice.TypeInference.CreateInputSelect_8(__builder2, 311, 312, "cmbCO2ThresholdsStart", 313, "width: 140px;", 314, 
#nullable restore
#line 377 "Pages/ConfigureDevice/ConfigureDevice.razor"
                                                                   true

#line default
#line hidden
#nullable disable
                , 315, "form-select form-select-sm d-table-cell mx-2 prop_CO2Thresholds", 316, 
#nullable restore
#line 380 "Pages/ConfigureDevice/ConfigureDevice.razor"
                                                                  Model.CO2ThresholdsStart

#line default
#line hidden
#nullable disable
                , 317, Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Model.CO2ThresholdsStart = __value, Model.CO2ThresholdsStart)), 318, (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => Model.CO2ThresholdsStart), 319, (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    #nullable restore
                    #line 382 "Pages/ConfigureDevice/ConfigureDevice.razor"
                     for (int i = 650; i <= 2000; i += 50)
                    {

#line default
#line hidden
#nullable disable
                    __builder3.OpenElement(320, "option");
                    __builder3.AddAttribute(321, "value", 
                    #nullable restore
                    #line 384 "Pages/ConfigureDevice/ConfigureDevice.razor"
                             i

#line default
#line hidden
#nullable disable
                    );
                    __builder3.AddContent(322, 
                    #nullable restore
                    #line 384 "Pages/ConfigureDevice/ConfigureDevice.razor"
                                        i

#line default
#line hidden
#nullable disable
                    );
                    __builder3.CloseElement();
                    #nullable restore
                    #line 385 "Pages/ConfigureDevice/ConfigureDevice.razor"
                    }

#line default
#line hidden
#nullable disable
                }
                ));
                __builder2.CloseElement();
                __builder2.AddMarkupContent(323, "\r\n                        ");
                __builder2.AddMarkupContent(324, "<div class=\"col-2 prop_CO2Thresholds\" disabled=\"disabled\">\r\n                            ppm\r\n                        </div>");
                __builder2.CloseElement();
                __builder2.AddMarkupContent(325, "\r\n                    ");
                __builder2.OpenElement(326, "div");
                __builder2.AddAttribute(327, "class", "row mt-2");
                __builder2.AddMarkupContent(328, "<div class=\"col-4 prop_CO2Thresholds px-0\" disabled=\"disabled\">\r\n                            Threshold red:\r\n                        </div>\r\n                        ");
                __builder2.OpenElement(329, "div");
                __builder2.AddAttribute(330, "class", "col-5");
                __Blazor.Ixdalin.Link.Pages.ConfigureDevice.ConfigureDevice.TypeInference.CreateInputSelect_9(__builder2, 331, 332, "cmbCO2ThresholdsEnd", 333, "width: 140px;", 334, 
#nullable restore
#line 397 "Pages/ConfigureDevice/ConfigureDevice.razor"
                                                                 true

#line default
#line hidden
#nullable disable
                , 335, "form-select form-select-sm d-table-cell mx-2 prop_CO2Thresholds", 336, 
#nullable restore
#line 400 "Pages/ConfigureDevice/ConfigureDevice.razor"
                                                                Model.CO2ThresholdsEnd

#line default
#line hidden
#nullable disable
                , 337, Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Model.CO2ThresholdsEnd = __value, Model.CO2ThresholdsEnd)), 338, (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => Model.CO2ThresholdsEnd), 339, (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    #nullable restore
                    #line 402 "Pages/ConfigureDevice/ConfigureDevice.razor"
                     for (int i = 650; i <= 2000; i += 50)
                    {

#line default
#line hidden
#nullable disable
                    __builder3.OpenElement(340, "option");
                    __builder3.AddAttribute(341, "value", 
                    #nullable restore
                    #line 404 "Pages/ConfigureDevice/ConfigureDevice.razor"
                             i

#line default
#line hidden
#nullable disable
                    );
                    __builder3.AddContent(342, 
                    #nullable restore
                    #line 404 "Pages/ConfigureDevice/ConfigureDevice.razor"
                                        i

#line default
#line hidden
#nullable disable
                    );
                    __builder3.CloseElement();
                    #nullable restore
                    #line 405 "Pages/ConfigureDevice/ConfigureDevice.razor"
                    }

#line default
#line hidden
#nullable disable
                }
                ));
                __builder2.CloseElement();
                __builder2.AddMarkupContent(343, "\r\n                        ");
                __builder2.AddMarkupContent(344, "<div class=\"col-2 prop_CO2Thresholds\" disabled=\"disabled\">\r\n                            ppm\r\n                        </div>");
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(345, "\r\n    ");
            __builder.OpenElement(346, "div");
            __builder.AddAttribute(347, "class", "d-table-cell align-middle bg-light rounded-bottom-lg");
            __builder.OpenElement(348, "div");
            __builder.AddAttribute(349, "class", "float-end px-4 my-3");
            __builder.OpenElement(350, "div");
            __builder.AddAttribute(351, "class", "float-end mx-1");
            __builder.OpenElement(352, "a");
            __builder.AddAttribute(353, "href", "javascript:");
            __builder.AddAttribute(354, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
#nullable restore
#line 419 "Pages/ConfigureDevice/ConfigureDevice.razor"
                                                              HandleValidSubmit

#line default
#line hidden
#nullable disable
            ));
            __builder.AddAttribute(355, "class", "btn btn-primary one-row float-right pull-right next-button " + (
#nullable restore
#line 420 "Pages/ConfigureDevice/ConfigureDevice.razor"
                                                                                                          !CanBeSubmitted ? "disabled" : ""

#line default
#line hidden
#nullable disable
            ));
            __builder.AddAttribute(356, "role", "button");
            __builder.AddAttribute(357, "aria-pressed", "true");
            __builder.AddContent(358, "Save configuration");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }
        #pragma warning restore 1998
#nullable restore
#line 424 "Pages/ConfigureDevice/ConfigureDevice.razor"
       
    [Parameter]
    public EventCallback<MouseEventArgs> OnClickNext { get; set; }

    [Parameter]
    public string SenseDeviceName { get; set; }

    [Parameter]
    public bool IsSingle { get; set; }

    public EditContext? EC { get; set; }

    [Parameter]
    public ConfigureDeviceViewModel? Model { get; set; }

    public bool CanBeSubmitted { get; set; }

    protected override async Task OnInitializedAsync()
    {
        Model ??= new ConfigureDeviceViewModel();
        EC = new EditContext(Model);
        EC.OnFieldChanged += ConfigureDeviceContext_OnFieldChanged;
        await base.OnInitializedAsync();
    }

    public override async Task SetParametersAsync(ParameterView parameters)
    {
        if (parameters.ToDictionary().Any(x => x.Key == nameof(Model) && x.Value != null) && Model != null)
        {
            EC = new EditContext(parameters.GetValueOrDefault<ConfigureDeviceViewModel>(nameof(Model)));
            EC.OnFieldChanged -= ConfigureDeviceContext_OnFieldChanged;
            EC.OnFieldChanged += ConfigureDeviceContext_OnFieldChanged;
        }

        await base.SetParametersAsync(parameters);
    }

    private void ConfigureDeviceContext_OnFieldChanged(object sender, FieldChangedEventArgs e)
    {
        CanBeSubmitted = Model.NameChange || Model.LedIntervalChange || Model.LedIntensityChange || Model.SensorsChange || Model.CO2ThresholdsChange;

        if (!Model.NameChange)
        {
            EC.Validate();
        }
    }

    private async void HandleValidSubmit(MouseEventArgs args)
    {
        var validated = EC.Validate();
        if (validated)
        {
            await OnClickNext.InvokeAsync(args);
        }

        StateHasChanged();
    }

    [Inject]
    private IJSRuntime JS { get; set; }

    private Dictionary<string, object> NameAttributes = new Dictionary<string, object>
    {
        { "data-bs-toggle", "tooltip" },
        { "data-bs-placement", "right" },
        { "data-bs-original-title", "The name of the device cannot be changed when configuring multiple devices" }
    };

    private Dictionary<string, object> DisabledAttribute = new Dictionary<string, object>
    {
        { "disabled", "" }
    };

    private Dictionary<string, object> EmptyAttribute = new Dictionary<string, object>
    {
    };

    private async Task OnSetName(object value)
    {
        Model.Name = Regex.Replace(value.ToString(), @"[^\u0000-\u007F]+", string.Empty);
        await JS.InvokeVoidAsync("SetInputValue", "name", Model.Name);
    }
#line default
#line hidden
#nullable disable
    }
}
namespace __Blazor.Ixdalin.Link.Pages.ConfigureDevice.ConfigureDevice
{
    #line hidden
    internal static class TypeInference
    {
        public static void CreateIxdalin_Link_Components_InputRadio_0<TValue>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, TValue __arg0, int __seq1, System.String __arg1, int __seq2, System.Boolean __arg2, int __seq3, System.String __arg3, int __seq4, System.String __arg4, int __seq5, System.String __arg5, int __seq6, TValue __arg6, int __seq7, Microsoft.AspNetCore.Components.EventCallback<TValue> __arg7, int __seq8, System.Linq.Expressions.Expression<System.Func<TValue>> __arg8)
        {
            __builder.OpenComponent<global::Ixdalin.Link.Components.InputRadio<TValue>>(seq);
            __builder.AddAttribute(__seq0, "SelectedValue", __arg0);
            __builder.AddAttribute(__seq1, "class", __arg1);
            __builder.AddAttribute(__seq2, "disabled", __arg2);
            __builder.AddAttribute(__seq3, "id", __arg3);
            __builder.AddAttribute(__seq4, "name", __arg4);
            __builder.AddAttribute(__seq5, "data-change-property", __arg5);
            __builder.AddAttribute(__seq6, "Value", __arg6);
            __builder.AddAttribute(__seq7, "ValueChanged", __arg7);
            __builder.AddAttribute(__seq8, "ValueExpression", __arg8);
            __builder.CloseComponent();
        }
        public static void CreateInputSelect_1<TValue>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, System.String __arg0, int __seq1, System.Boolean __arg1, int __seq2, System.String __arg2, int __seq3, System.String __arg3, int __seq4, TValue __arg4, int __seq5, Microsoft.AspNetCore.Components.EventCallback<TValue> __arg5, int __seq6, System.Linq.Expressions.Expression<System.Func<TValue>> __arg6, int __seq7, Microsoft.AspNetCore.Components.RenderFragment __arg7)
        {
            __builder.OpenComponent<global::Ixdalin.Link.Components.InputSelect<TValue>>(seq);
            __builder.AddAttribute(__seq0, "id", __arg0);
            __builder.AddAttribute(__seq1, "disabled", __arg1);
            __builder.AddAttribute(__seq2, "style", __arg2);
            __builder.AddAttribute(__seq3, "class", __arg3);
            __builder.AddAttribute(__seq4, "Value", __arg4);
            __builder.AddAttribute(__seq5, "ValueChanged", __arg5);
            __builder.AddAttribute(__seq6, "ValueExpression", __arg6);
            __builder.AddAttribute(__seq7, "ChildContent", __arg7);
            __builder.CloseComponent();
        }
        public static void CreateIxdalin_Link_Components_InputRadio_2<TValue>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, TValue __arg0, int __seq1, System.String __arg1, int __seq2, System.Boolean __arg2, int __seq3, System.String __arg3, int __seq4, System.String __arg4, int __seq5, System.String __arg5, int __seq6, TValue __arg6, int __seq7, Microsoft.AspNetCore.Components.EventCallback<TValue> __arg7, int __seq8, System.Linq.Expressions.Expression<System.Func<TValue>> __arg8)
        {
            __builder.OpenComponent<global::Ixdalin.Link.Components.InputRadio<TValue>>(seq);
            __builder.AddAttribute(__seq0, "SelectedValue", __arg0);
            __builder.AddAttribute(__seq1, "class", __arg1);
            __builder.AddAttribute(__seq2, "disabled", __arg2);
            __builder.AddAttribute(__seq3, "id", __arg3);
            __builder.AddAttribute(__seq4, "name", __arg4);
            __builder.AddAttribute(__seq5, "data-change-property", __arg5);
            __builder.AddAttribute(__seq6, "Value", __arg6);
            __builder.AddAttribute(__seq7, "ValueChanged", __arg7);
            __builder.AddAttribute(__seq8, "ValueExpression", __arg8);
            __builder.CloseComponent();
        }
        public static void CreateIxdalin_Link_Components_InputRadio_3<TValue>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, TValue __arg0, int __seq1, System.String __arg1, int __seq2, System.Boolean __arg2, int __seq3, System.String __arg3, int __seq4, System.String __arg4, int __seq5, System.String __arg5, int __seq6, TValue __arg6, int __seq7, Microsoft.AspNetCore.Components.EventCallback<TValue> __arg7, int __seq8, System.Linq.Expressions.Expression<System.Func<TValue>> __arg8)
        {
            __builder.OpenComponent<global::Ixdalin.Link.Components.InputRadio<TValue>>(seq);
            __builder.AddAttribute(__seq0, "SelectedValue", __arg0);
            __builder.AddAttribute(__seq1, "class", __arg1);
            __builder.AddAttribute(__seq2, "disabled", __arg2);
            __builder.AddAttribute(__seq3, "id", __arg3);
            __builder.AddAttribute(__seq4, "name", __arg4);
            __builder.AddAttribute(__seq5, "data-change-property", __arg5);
            __builder.AddAttribute(__seq6, "Value", __arg6);
            __builder.AddAttribute(__seq7, "ValueChanged", __arg7);
            __builder.AddAttribute(__seq8, "ValueExpression", __arg8);
            __builder.CloseComponent();
        }
        public static void CreateIxdalin_Link_Components_InputRadio_5<TValue>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, TValue __arg0, int __seq1, System.String __arg1, int __seq2, System.Boolean __arg2, int __seq3, System.String __arg3, int __seq4, System.String __arg4, int __seq5, System.String __arg5, int __seq6, TValue __arg6, int __seq7, Microsoft.AspNetCore.Components.EventCallback<TValue> __arg7, int __seq8, System.Linq.Expressions.Expression<System.Func<TValue>> __arg8)
        {
            __builder.OpenComponent<global::Ixdalin.Link.Components.InputRadio<TValue>>(seq);
            __builder.AddAttribute(__seq0, "SelectedValue", __arg0);
            __builder.AddAttribute(__seq1, "class", __arg1);
            __builder.AddAttribute(__seq2, "disabled", __arg2);
            __builder.AddAttribute(__seq3, "id", __arg3);
            __builder.AddAttribute(__seq4, "data-change-property", __arg4);
            __builder.AddAttribute(__seq5, "name", __arg5);
            __builder.AddAttribute(__seq6, "Value", __arg6);
            __builder.AddAttribute(__seq7, "ValueChanged", __arg7);
            __builder.AddAttribute(__seq8, "ValueExpression", __arg8);
            __builder.CloseComponent();
        }
        public static void CreateIxdalin_Link_Components_InputRadio_6<TValue>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, TValue __arg0, int __seq1, System.String __arg1, int __seq2, System.Boolean __arg2, int __seq3, System.String __arg3, int __seq4, System.String __arg4, int __seq5, System.String __arg5, int __seq6, TValue __arg6, int __seq7, Microsoft.AspNetCore.Components.EventCallback<TValue> __arg7, int __seq8, System.Linq.Expressions.Expression<System.Func<TValue>> __arg8)
        {
            __builder.OpenComponent<global::Ixdalin.Link.Components.InputRadio<TValue>>(seq);
            __builder.AddAttribute(__seq0, "SelectedValue", __arg0);
            __builder.AddAttribute(__seq1, "class", __arg1);
            __builder.AddAttribute(__seq2, "disabled", __arg2);
            __builder.AddAttribute(__seq3, "id", __arg3);
            __builder.AddAttribute(__seq4, "data-change-property", __arg4);
            __builder.AddAttribute(__seq5, "name", __arg5);
            __builder.AddAttribute(__seq6, "Value", __arg6);
            __builder.AddAttribute(__seq7, "ValueChanged", __arg7);
            __builder.AddAttribute(__seq8, "ValueExpression", __arg8);
            __builder.CloseComponent();
        }
        public static void CreateIxdalin_Link_Components_InputRadio_7<TValue>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, TValue __arg0, int __seq1, System.String __arg1, int __seq2, System.Boolean __arg2, int __seq3, System.String __arg3, int __seq4, System.String __arg4, int __seq5, System.String __arg5, int __seq6, TValue __arg6, int __seq7, Microsoft.AspNetCore.Components.EventCallback<TValue> __arg7, int __seq8, System.Linq.Expressions.Expression<System.Func<TValue>> __arg8)
        {
            __builder.OpenComponent<global::Ixdalin.Link.Components.InputRadio<TValue>>(seq);
            __builder.AddAttribute(__seq0, "SelectedValue", __arg0);
            __builder.AddAttribute(__seq1, "class", __arg1);
            __builder.AddAttribute(__seq2, "disabled", __arg2);
            __builder.AddAttribute(__seq3, "id", __arg3);
            __builder.AddAttribute(__seq4, "data-change-property", __arg4);
            __builder.AddAttribute(__seq5, "name", __arg5);
            __builder.AddAttribute(__seq6, "Value", __arg6);
            __builder.AddAttribute(__seq7, "ValueChanged", __arg7);
            __builder.AddAttribute(__seq8, "ValueExpression", __arg8);
            __builder.CloseComponent();
        }
        public static void CreateInputSelect_4<TValue>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, System.String __arg0, int __seq1, System.String __arg1, int __seq2, System.Boolean __arg2, int __seq3, System.String __arg3, int __seq4, TValue __arg4, int __seq5, Microsoft.AspNetCore.Components.EventCallback<TValue> __arg5, int __seq6, System.Linq.Expressions.Expression<System.Func<TValue>> __arg6, int __seq7, Microsoft.AspNetCore.Components.RenderFragment __arg7)
        {
            __builder.OpenComponent<global::Ixdalin.Link.Components.InputSelect<TValue>>(seq);
            __builder.AddAttribute(__seq0, "id", __arg0);
            __builder.AddAttribute(__seq1, "style", __arg1);
            __builder.AddAttribute(__seq2, "disabled", __arg2);
            __builder.AddAttribute(__seq3, "class", __arg3);
            __builder.AddAttribute(__seq4, "Value", __arg4);
            __builder.AddAttribute(__seq5, "ValueChanged", __arg5);
            __builder.AddAttribute(__seq6, "ValueExpression", __arg6);
            __builder.AddAttribute(__seq7, "ChildContent", __arg7);
            __builder.CloseComponent();
        }
        public static void CreateInputSelect_8<TValue>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, System.String __arg0, int __seq1, System.String __arg1, int __seq2, System.Boolean __arg2, int __seq3, System.String __arg3, int __seq4, TValue __arg4, int __seq5, Microsoft.AspNetCore.Components.EventCallback<TValue> __arg5, int __seq6, System.Linq.Expressions.Expression<System.Func<TValue>> __arg6, int __seq7, Microsoft.AspNetCore.Components.RenderFragment __arg7)
        {
            __builder.OpenComponent<global::Ixdalin.Link.Components.InputSelect<TValue>>(seq);
            __builder.AddAttribute(__seq0, "id", __arg0);
            __builder.AddAttribute(__seq1, "style", __arg1);
            __builder.AddAttribute(__seq2, "disabled", __arg2);
            __builder.AddAttribute(__seq3, "class", __arg3);
            __builder.AddAttribute(__seq4, "Value", __arg4);
            __builder.AddAttribute(__seq5, "ValueChanged", __arg5);
            __builder.AddAttribute(__seq6, "ValueExpression", __arg6);
            __builder.AddAttribute(__seq7, "ChildContent", __arg7);
            __builder.CloseComponent();
        }
        public static void CreateInputSelect_9<TValue>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, System.String __arg0, int __seq1, System.String __arg1, int __seq2, System.Boolean __arg2, int __seq3, System.String __arg3, int __seq4, TValue __arg4, int __seq5, Microsoft.AspNetCore.Components.EventCallback<TValue> __arg5, int __seq6, System.Linq.Expressions.Expression<System.Func<TValue>> __arg6, int __seq7, Microsoft.AspNetCore.Components.RenderFragment __arg7)
        {
            __builder.OpenComponent<global::Ixdalin.Link.Components.InputSelect<TValue>>(seq);
            __builder.AddAttribute(__seq0, "id", __arg0);
            __builder.AddAttribute(__seq1, "style", __arg1);
            __builder.AddAttribute(__seq2, "disabled", __arg2);
            __builder.AddAttribute(__seq3, "class", __arg3);
            __builder.AddAttribute(__seq4, "Value", __arg4);
            __builder.AddAttribute(__seq5, "ValueChanged", __arg5);
            __builder.AddAttribute(__seq6, "ValueExpression", __arg6);
            __builder.AddAttribute(__seq7, "ChildContent", __arg7);
            __builder.CloseComponent();
        }
    }
}
#pragma warning restore 1591
