/*
 * Declares two linking-failure reasons; NoInternet is 0, so it is the default value.
 */
namespace Ixdalin.Mobile.Sense.UI.Setup;

public enum ELinkingFailedReason
{
    NoInternet,
    ServerError,
}
