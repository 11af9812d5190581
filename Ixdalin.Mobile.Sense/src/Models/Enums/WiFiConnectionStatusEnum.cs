/*
 * Declares four connection steps; with no access modifier, the enum is internal to its assembly.
 */
namespace Ixdalin.Mobile.Sense.Models.Enums;

enum WiFiConnectionStatusEnum
{
    ConnectToDevice,
    ConnectWithHomeWiFi,
    LinkingWasSuccessful,
    ConnectionInterrupted,
}
