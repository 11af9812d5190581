/*
 * Screen status report: lock, optional current and preset positions, and state.
 */
namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public class ScreenStatus : IComponentStatus
    {
        public string ComponentId { get; set; }
        public bool Locked { get; set; }
        public double? Position { get; set; }
        public double? PresetPosition { get; set; }
        public ScreenStateEnum State { get; set; }

        public bool IsMoving
        {
            get
            {
                // Both stopping states also count as moving, so whenever IsStopping is true,
                // IsMoving is true too.
                return State == ScreenStateEnum.GoingUp || State == ScreenStateEnum.GoingDown || State == ScreenStateEnum.IsStoppingOpen || State == ScreenStateEnum.IsStoppingClose;
            }
        }

        public bool IsStopping
        {
            get
            {
                return State == ScreenStateEnum.IsStoppingOpen || State == ScreenStateEnum.IsStoppingClose;
            }
        }

        public bool? IsManualOverrideEnabled { get; set; }
    }
}
