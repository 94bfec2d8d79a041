using System;
using System.Globalization;

namespace QuataVik
{
    public static class BigNumberHelper
    {
        private static readonly string[] suffixes = { "", "K", "M", "B", "T" };

        /// <summary>
        /// Short text for labels: 950, 1.5K, 2.35M, ... past T the suffixes run aa, ab, ...
        /// </summary>
        public static string ToString(double value)
        {
            int group = 0;
            while (Math.Abs(value) >= 1000 && group < suffixes.Length + 26 * 26 - 1)
            {
                value /= 1000;
                group++;
            }

            string suffix = group < suffixes.Length ? suffixes[group] :
                string.Concat((char)('a' + (group - suffixes.Length) / 26), (char)('a' + (group - suffixes.Length) % 26));
            // Rounded down, so 999.999K never reads as 1000K.
            return (Math.Floor(value * 100) / 100).ToString("0.##", CultureInfo.InvariantCulture) + suffix;
        }
    }
}
