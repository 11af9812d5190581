/*
 * FAQ sets passed to IFileManager.GetFaqTitlesAndFilePaths. Each Description holds an upper-case
 * label, such as ESP for GeneralSense.
 */
using System.ComponentModel;

namespace Ixdalin.Mobile.Core.Ui.Models.Enums
{
    public enum FaqEnum
    {
        [Description("ESP")] GeneralSense,

        [Description("SENSE")] Sense,

        [Description("WAVES")] Waves,

        [Description("HEALTHBOX GO")] HealthboxGo,

        [Description("IXDALIN CONNECT")] GeneralConnect
    }
}
