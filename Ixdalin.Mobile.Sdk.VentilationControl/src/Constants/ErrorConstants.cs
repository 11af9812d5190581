/*
 * Holds four fixed error code strings, each distinct, that callers can compare a returned error
 * code against.
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Constants
{
    public static class ErrorConstants
    {
        public const string NotFound = "EWAVES001";
        public const string EmptyMac = "EWAVES002";
        public const string NoServiceFound = "EWAVES003";
        public const string NoComponentFound = "EWAVES004";
    }
}
