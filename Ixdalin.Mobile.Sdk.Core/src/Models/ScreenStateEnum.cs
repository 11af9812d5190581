/*
 * Screen states without an attached converter; the seven members from Stopped to IsStoppingClose
 * carry snake_case EnumMember text, and Unknown, at 0, is the default.
 */
using System.Runtime.Serialization;

namespace Ixdalin.Mobile.Sdk.Core.Models;

public enum ScreenStateEnum
{
  Unknown,
  [EnumMember(Value = "stopped")]
  Stopped,
  [EnumMember(Value = "up")]
  Up,
  [EnumMember(Value = "down")]
  Down,
  [EnumMember(Value = "going_up")]
  GoingUp,
  [EnumMember(Value = "going_down")]
  GoingDown,
  [EnumMember(Value = "stopping_open")]
  IsStoppingOpen,
  [EnumMember(Value = "stopping_close")]
  IsStoppingClose,
  Idle,
  Opening,
  Closing,
  Open,
  Close,
  MovingUp,
  MovingDown,
  Stopping,
  StoppingUp,
  StoppingDown
}
