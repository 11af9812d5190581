/*
 * Coarse component status; the roof status merge sets Ready, Error or Moving.
 */
namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public enum ComponentStatusEnum
    {
        Error,
        Absent,
        Ready,
        Moving
    }
}
