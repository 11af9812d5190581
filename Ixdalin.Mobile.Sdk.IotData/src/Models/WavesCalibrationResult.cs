/*
 * Calibration outcome: a success flag plus requested, actual and maximum flow and pressure as
 * ints, which default to false and 0.
 */
namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class WavesCalibrationResult
    {
        public bool IsSuccess { get; set; }

        public int RequestedFlowRate { get; set; }

        public int ActualFlowRate { get; set; }

        public int MaxFlowRate { get; set; }

        public int ActualPressure { get; set; }

        public int MaxPressure { get; set; }

        public WavesCalibrationResult() 
        { 
        }
    }
}
