/*
 * Shared error code strings: E900x for PDF browser and component count problems, E940x for missing
 * error or FAQ content, and E9500 for a failed save.
 */
namespace Ixdalin.Mobile.Core.Ui.Constants
{
    public static class SharedErrorCodes
    {
        public const string PdfBrowserNotFound = "E9002";
        public const string TooManyComponents = "E9003";
        public const string SavingFailed = "E9500";
        public const string ErrorHtmlNotFound = "E9400";
        public const string FaqsNotFound = "E9401";
        public const string FaqFileNotFound = "E9402";
    }
}
