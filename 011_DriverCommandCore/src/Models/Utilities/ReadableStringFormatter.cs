/*
 * Turns durations in seconds and sizes in bytes into short display strings. Both formatters return
 * "--" for infinity, NaN, negative values or negative zero, and also for any exception raised
 * while formatting.
 */
using DalneLia.CCSystem.Extensions;
using System;

namespace DriverCommand.Core.Models.Utilities
{
    /// <summary>
    /// 負責從計算好的算數格式轉成易讀形式 如 08:00 / 9.3MB 的內容呈現 應該是 UI 層的工作
    /// 但由於 UI 層是以 binding 為主 因此變更成 Formatter 可顯示於 UI 層的格式
    /// </summary>
    public static class ReadableStringFormatter
    {
        public static string NotAvailableString { get { return "--"; } }
        public static string FormatReadableTimeString(double secs)
        {
            string readable_str = NotAvailableString;

            try
            {
                // secs >= 0 is true for -0.0, so IsNegativeZero is needed to reject it. Values too
                // large for TimeSpan make FromSeconds throw, and the empty catch leaves "--".
                if (secs != double.PositiveInfinity && secs != double.NegativeInfinity && !double.IsNaN(secs) && secs >= 0 && !IsNegativeZero(secs))
                {
                    TimeSpan timeSpan = TimeSpan.FromSeconds(secs);

                    // TotalHours includes whole days, so 90000 seconds gives "25h 00m 00s", 125
                    // gives "2m 05s" and 45 gives "45s"; any fraction of a second is dropped.
                    if ((int)timeSpan.TotalHours > 0)
                    {
                        readable_str = string.Format("{0}h {1:D2}m {2:D2}s", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
                    }
                    else if (timeSpan.Minutes > 0)
                    {
                        readable_str = string.Format("{0}m {1:D2}s", timeSpan.Minutes, timeSpan.Seconds);
                    }
                    else
                    {
                        readable_str = string.Format("{0}s", timeSpan.Seconds);
                    }
                }
            }
            catch(Exception) { }

            return readable_str;
        }

        public static string FormatReadableFileSizeString(double bytes)
        {
            string readable_str = NotAvailableString;
            // A larger unit is chosen once the size exceeds 0.9 of it, so a size that
            // BytesToGigabytes puts at 0.95 shows as "0.95 GB" rather than in MB.
            float readable_str_transform_lmt = 0.9F;

            try
            {
                if (bytes != double.PositiveInfinity && bytes != double.NegativeInfinity && !double.IsNaN(bytes) && bytes >= 0 && !IsNegativeZero(bytes))
                {
                    if (DoubleExtensions.BytesToGigabytes(bytes) > readable_str_transform_lmt)
                    {
                        // The 0.00 format follows the current culture, so the decimal separator
                        // may be a comma.
                        readable_str = string.Format("{0:0.00} GB", DoubleExtensions.BytesToGigabytes(bytes));
                    }
                    else if (DoubleExtensions.BytesToMegabytes(bytes) > readable_str_transform_lmt)
                    {
                        readable_str = string.Format("{0:0.00} MB", DoubleExtensions.BytesToMegabytes(bytes));
                    }
                    else if (DoubleExtensions.BytesToKilobytes(bytes) > readable_str_transform_lmt)
                    {
                        readable_str = string.Format("{0:0.00} KB", DoubleExtensions.BytesToKilobytes(bytes));
                    }
                    else
                    {
                        // Sizes below the kilobyte threshold use default double formatting, so 512
                        // gives "512 bytes".
                        readable_str = string.Format("{0} bytes", bytes);
                    }
                }
            }
            catch(Exception) { }

            return readable_str;
        }
        // Negative zero compare is not handled correctly by .net by simple == or < operator, 
        // so we have to use the convert the memory to double and compare with the memory converted from know negative zero
        private static bool IsNegativeZero(double val)
        {
            // Multiplying -1.0 by 0.0 yields -0.0, which differs from 0.0 only in its sign bit.
            double minusOne = -1.0d;
            double zero2 = 0.0d;
            double neg_zero = minusOne * zero2;
            return BitConverter.DoubleToInt64Bits(val) == BitConverter.DoubleToInt64Bits(neg_zero);
        }
    }
}
