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
            // Integer division runs first, so 100 over 3 steps at step 3 gives 99, not 100; zero
            // steps throws DivideByZeroException.
            return (totalAllocatedPercentage / numberOfSteps) * step;
        }
    }
}
