/*
 * Result of IFileManager.StripExplanationFromErrorHtml: the explanation text and the HTML left
 * without it.
 */
namespace Ixdalin.Mobile.Core.Ui.Models
{
    public struct ErrorExplanationAndStrippedHtml
    {
        public string Explanation;
        public string StrippedHtml;
    }
}
