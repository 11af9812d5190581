/*
 * Lists the two apps, each with a readable name in its Description attribute.
 */
using System.ComponentModel;

namespace Ixdalin.Mobile.Core.Ui.Models.Enums
{
    public enum AppEnum
    {
        [Description("Sense")] 
        Sense,
        [Description("Screens & Outdoor")]
        Outdoor,
    }
}
