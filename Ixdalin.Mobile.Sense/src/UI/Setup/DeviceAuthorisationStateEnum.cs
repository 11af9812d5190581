/*
 * Declares three authorisation outcomes; Failed is 0, so an unset value reads as Failed.
 */
namespace Ixdalin.Mobile.Sense.UI.Setup;

public enum DeviceAuthorisationStateEnum
{
    Failed,
    OkNotConfigured,
    OkConfigured,
}
