using System;
using System.Collections.Generic;
using System.Linq;

using DataItemTypes = PrivaLix.DataItems;

namespace PrivaLix.ConsoleOffice.Utils
{
    /// <summary>
    /// Basic operations on values.
    /// </summary>
    internal class Convert
    {
        /// <summary>
        /// Formats bytes into a string like '123.4 MB'.
        /// </summary>
        /// <param name="p_bytes"></param>
        /// <returns></returns>
        public static string FormatBytes (long p_bytes)
        {
            // 1048576 is 1024 * 1024, so 1572864 bytes becomes "1.50 MB".
            double bytesInMB = Math.Round(p_bytes / 1048576.0, 2);
            return bytesInMB.ToString("0.00") + " MB";
        }
        /// <summary>
        /// Convert stop reason to string.
        /// </summary>
        /// <param name="p_stopReason"></param>
        /// <returns></returns>
        public static string ToString (DataItemTypes.StopReason p_stopReason)
        {
            switch (p_stopReason)
            {
                case DataItemTypes.StopReason.Unknown:
                    return "";
                case DataItemTypes.StopReason.Failed:
                    return "Failed";
                case DataItemTypes.StopReason.Canceled:
                    return "Canceled";
                case DataItemTypes.StopReason.Ok:
                    return "Ok";
                case DataItemTypes.StopReason.Denied:
                    return "Denied";
                default:
                    // Never encountered unknown stop reason but in case happens won't crash.
                    return "";
            }
        }
        /// <summary>
        /// Only reports relative difference in whole days.
        /// </summary>
        /// <param name="p_lastScanDate"></param>
        /// <returns></returns>
        public static string FormatDaysAgo (DateTimeOffset? p_lastScanDate)
        {
            string maxDays = "180";
        
            // A missing date or one no later than the Unix epoch counts as never scanned.
            if (null == p_lastScanDate || (p_lastScanDate.Value - new DateTimeOffset(1970, 1, 1, 0, 0, 0, TimeSpan.Zero)).TotalSeconds < 1)
                return "> " + maxDays;

            // Abs makes a date in the future count the same as one that far in the past.
            int days = (int)Math.Abs((DateTimeOffset.UtcNow - p_lastScanDate.Value).TotalDays);

            if (days > 180)
                return ">" + maxDays;
            // Anything from 91 to 180 days is shown as "6 months".
            if (days > 90)
                return "6 months";

            // Weekly steps up to 84 days, plus 1 day; exact matches are shown as they are.
            List<int> stdDays = new List<int>() { 1, 7, 14, 21, 28, 35, 42, 49, 56, 63, 70, 77, 84 };

            if (stdDays.Contains(days))
            {
                if (1 == days)
                    return days.ToString() + " day";
                return days.ToString() + " days";
            }
            // Rounds down to the nearest step, so 10 days gives ">= 7 days" and 0 days gives ">= 0
            // days".
            return ">= " + (stdDays.Where(day => day <= days).DefaultIfEmpty(0).Max()).ToString() + " days";
        }
    }
}
