/*
 * One FAQ entry from IFileManager.GetFaqTitlesAndFilePaths, pairing a title with its file path.
 */
namespace Ixdalin.Mobile.Core.Ui.Models
{
    public struct FaqTitleAndFilePath
    {
        public string Title;
        public string FilePath;
    }
}
