/*
 * Picks a stylesheet for IFileManager.AddCssToHtml; each Description holds a CSS file name.
 */
using System.ComponentModel;

namespace Ixdalin.Mobile.Core.Ui.Models.Enums
{
    public enum CssFileEnum
    {
        [Description("support_style.css")]
        Support,
        [Description("configuration_style.css")]
        Configuration
    }
}
