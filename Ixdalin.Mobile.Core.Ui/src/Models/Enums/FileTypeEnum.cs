/*
 * File types for IFileManager's download list and DownloadFileIfOutdatedAsync. Unknown is the
 * default zero value, and the other ten match the archive URLs in UrlConstants by name.
 */
namespace Ixdalin.Mobile.Core.Ui.Models.Enums
{
    public enum FileTypeEnum
    {
        Unknown,
        FaqWaves,
        FaqSense,
        FaqGeneralSense,
        ErrorsGeneralSense,
        FaqHealthboxGo,
        FaqGeneralOutdoor,
        FaqHome,
        FaqOutdoor,
        ErrorsSkye1,
        ErrorsSkye2
    }
}
