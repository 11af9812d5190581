namespace Ixdalin.Mobile.Sense.Models.Enums;

/// <summary>
/// Error codes the app reports itself. E9000: the device the flow works on is no longer known.
/// </summary>
public enum ErrorCode
{
    E9000,
}
