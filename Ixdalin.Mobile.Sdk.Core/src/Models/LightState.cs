/*
 * Light state; Off is 0, so default(LightState) is Off.
 */
namespace Ixdalin.Mobile.Sdk.Core.Models;

public enum LightState
{
  Off,
  On,
  Error,
  Unknown
}
