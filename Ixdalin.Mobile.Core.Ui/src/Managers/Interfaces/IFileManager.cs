/*
 * Contract for downloadable help content. It exposes an embedded resource path and assembly, the
 * file types to download and a download call per type. It also offers lookups of error HTML,
 * explanations and FAQ titles by code, device type and language, plus helpers that split an
 * explanation from error HTML, add CSS and read a file's text.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Ixdalin.Mobile.Core.Ui.Models;
using Ixdalin.Mobile.Core.Ui.Models.Enums;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Core.Ui.Managers.Interfaces
{
    public interface IFileManager
    {
        public string EmbeddedResourcePath { get; }

        Assembly ProjectAssembly { get; }

        List<FileTypeEnum> FileTypesToDownload { get; }

        Task DownloadFileIfOutdatedAsync(FileTypeEnum fileType);

        string GetErrorFileHtml(string errorCode, DeviceType deviceType, string language);

        List<FaqTitleAndFilePath> GetFaqTitlesAndFilePaths(FaqEnum type, string language);

        string GetExplanationForError(string errorCode, DeviceType deviceType, string language);

        ErrorExplanationAndStrippedHtml StripExplanationFromErrorHtml(string html);

        string AddCssToHtml(CssFileEnum cssType, string html);

        string GetAllTextFromFile(string filePath);
    }
}
