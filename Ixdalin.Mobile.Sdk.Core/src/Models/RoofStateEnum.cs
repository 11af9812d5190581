/*
 * Roof states; the first thirteen members carry snake_case EnumMember text and the rest have none.
 */
using System.Runtime.Serialization;

namespace Ixdalin.Mobile.Sdk.Core.Models;

/// <summary>
/// No converter is attached, so default Newtonsoft settings write numbers; Stopped is 0, meaning an
/// unset state reads Stopped, not Unknown.
/// </summary>
public enum RoofStateEnum
{
  [EnumMember(Value = "stopped")]
  Stopped,
  [EnumMember(Value = "tilt_open")]
  TiltOpen,
  [EnumMember(Value = "tilt_close")]
  TiltClose,
  [EnumMember(Value = "stack")]
  Stack,
  [EnumMember(Value = "unstack")]
  Unstack,
  [EnumMember(Value = "calibrating")]
  Calibrating,
  [EnumMember(Value = "initialising")]
  Initialising,
  [EnumMember(Value = "warning")]
  Warning,
  [EnumMember(Value = "error")]
  Error,
  [EnumMember(Value = "production_test")]
  ProductionTest,
  [EnumMember(Value = "stopping_open")]
  IsStoppingOpen,
  [EnumMember(Value = "stopping_close")]
  IsStoppingClose,
  /// <summary>
  /// Its EnumMember text, ready_for_homing, differs from the member name.
  /// </summary>
  [EnumMember(Value = "ready_for_homing")]
  ReadyForCalibration,
  Unknown,
  Undefined,
  Idle,
  ManuallyMoving,
  Timeout,
  Opening,
  Closing,
  MovingUp,
  MovingDown,
  Alert,
  Shock,
  Closed,
  Opened,
  Unlocked,
  LockedUnsynced,
  CurrentlyLifting,
  CurrentlyClosing,
  Ventilation
}
