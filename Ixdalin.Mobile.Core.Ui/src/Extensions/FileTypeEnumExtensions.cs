/*
 * Maps each downloadable file type to the URL of its archive, taken from UrlConstants.
 * FileManager's GetFileUrl calls it after rejecting Unknown, and the result is used both for the
 * Last-Modified check and for the download itself.
 */
using Ixdalin.Mobile.Core.Ui.Constants;
using Ixdalin.Mobile.Core.Ui.Models.Enums;

namespace Ixdalin.Mobile.Core.Ui.Extensions;

public static class FileTypeEnumExtensions
{
    /// <summary>
    /// Unmapped types, including Unknown, give an empty string.
    /// </summary>
    public static string GetUrl(this FileTypeEnum fileType)
    {
        // Because FileManager rejects Unknown before calling this, the empty-string arm there is
        // reached only by other unmapped values.
        return fileType switch
        {
            FileTypeEnum.FaqWaves => UrlConstants.WavesFaqZipUrl,
            FileTypeEnum.FaqSense => UrlConstants.SenseFaqZipUrl,
            FileTypeEnum.FaqGeneralSense => UrlConstants.GeneralSenseFaqZipUrl,
            FileTypeEnum.ErrorsGeneralSense => UrlConstants.GeneralSenseErrorCodesZipUrl,
            FileTypeEnum.FaqHealthboxGo => UrlConstants.HealthboxGoFaqZipUrl,
            FileTypeEnum.FaqGeneralOutdoor => UrlConstants.GeneralOutdoorFaqZipUrl,
            FileTypeEnum.FaqHome => UrlConstants.HomeFaqZipUrl,
            FileTypeEnum.FaqOutdoor => UrlConstants.OutdoorFaqZipUrl,
            FileTypeEnum.ErrorsSkye1 => UrlConstants.Skye1ErrorsZipUrl,
            FileTypeEnum.ErrorsSkye2 => UrlConstants.Skye2ErrorsZipUrl,
            _ => string.Empty
        };
    }
}
