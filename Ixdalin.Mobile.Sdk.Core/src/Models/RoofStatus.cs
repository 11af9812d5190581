/*
 * Roof status report with current and requested slide and tilt positions, lock and state, plus
 * helpers derived from the state.
 */
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public class RoofStatus : IComponentStatus
    {
        public double TiltMaxDegrees { get; set; } = 136;

        public double BladesVerticalPercentage
        {
            get
            {
                // Percentage of the tilt range that 90 degrees covers; with the default 136
                // degrees, 100 / 136 × 90 ≈ 66.18.
                return ((100 / TiltMaxDegrees) * 90);
            }
        }

        public string ComponentId { get; set; }
        
        public double CurrentSlidePosition { get; set; }
        
        public double CurrentTiltPosition { get; set; }
        
        public double RequestedSlidePosition { get; set; }
        
        public double RequestedTiltPosition { get; set; }
        
        public RoofStateEnum State { get; set; }

        public bool IsLocked { get; set; }

        public bool IsMoving
        {
            get
            {
                // Moving covers tilting, stacking, unstacking, stopping and calibrating; every
                // other state counts as still.
                return State == RoofStateEnum.TiltClose || State == RoofStateEnum.TiltOpen || State == RoofStateEnum.Unstack || State == RoofStateEnum.Stack || State == RoofStateEnum.IsStoppingOpen || State == RoofStateEnum.IsStoppingClose || State == RoofStateEnum.Calibrating;
            }
        }

        public bool IsStopping
        {
            get
            {
                return State == RoofStateEnum.IsStoppingOpen || State == RoofStateEnum.IsStoppingClose;
            }
        }

        public bool? IsManualOverrideEnabled { get; set; }
    }
}
