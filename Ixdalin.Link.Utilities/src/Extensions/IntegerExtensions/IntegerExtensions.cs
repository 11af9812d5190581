namespace Ixdalin.Link.Utilities.Extensions.IntegerExtensions
{
    /// <summary>
    /// Integer Extensions
    /// </summary>
    public static class IntegerExtensions
    {
        /// <summary>
        /// Get Progress Bar Color
        /// </summary>
        /// <param name="value">Percentage Value</param>
        /// <returns>String result</returns>
        public static ColorByValue GetProgressBarColor(this int value)
        {
            // Only exactly 100 is green; 61 to 99 and anything above 100 are yellow.
            if (value == 100)
            {
                return ColorByValue.Green;
            }

            if (value > 60)
            {
                return ColorByValue.Yellow;
            }

            // 31 to 60 is orange; 30 and below, including negatives, is red.
            if (value > 30)
            {
                return ColorByValue.Orange;
            }

            return ColorByValue.Red;
        }
    }
}
