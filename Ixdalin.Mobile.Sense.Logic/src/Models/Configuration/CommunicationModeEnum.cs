/*
 * Communication mode of the device, either access point or client.
 */
namespace Ixdalin.Mobile.Sense.Logic.Models.Configuration;

public enum CommunicationModeEnum
{
    AccessPoint,
    Client
}
