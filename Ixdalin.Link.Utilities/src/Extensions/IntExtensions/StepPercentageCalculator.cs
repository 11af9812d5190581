namespace Ixdalin.Link.Utilities.Extensions.IntExtensions
{
    /// <summary>
    /// Step Percentage Calculator
    /// </summary>
    public static class StepPercentageCalculator
    {
        /// <summary>
        /// Calculate Percentage by Step
        /// </summary>
        /// <param name="totalAllocatedPercentage">Total Allocated Percentage</param>
        /// <param name="numberOfSteps">Total Steps</param>
        /// <param name="step">Your step</param>
        /// <returns></returns>
        public static int CalculatePercentageByStep(int totalAllocatedPercentage, int numberOfSteps, int step)
        {
            // Multiplication runs before integer division, so the final step reaches the total; zero
            // steps throws DivideByZeroException.
            return (totalAllocatedPercentage * step) / numberOfSteps;
        }
    }
}
