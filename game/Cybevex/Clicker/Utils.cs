/*
 * Formats numbers and times for the UI and gives the current Unix time in seconds. The helpers are
 * independent and share only the suffix table.
 */
using System;

namespace Cybevex.Clicker
{
    public static class Utils
    {
        static readonly string[] suffixes = { "", "K", "M", "B", "T", "Qa", "Qi", "Sx", "Sp", "Oc", "No", "Dc" };

        // Seconds since 1970-01-01 UTC.
        public static double Now()
        {
            return (DateTime.UtcNow - DateTime.UnixEpoch).TotalSeconds;
        }

        // 999, 1.5K, 2.3M, ...
        public static string AbbreviateNumber(double number)
        {
            int i = 0;
            while (Math.Abs(number) >= 1000 && i < suffixes.Length - 1)
            {
                number /= 1000;
                i++;
            }
            // The value is truncated, not rounded: 1550 becomes 1.55, then Floor(15.5)/10 gives
            // "1.5K". Past "Dc" the suffix stops growing.
            return i == 0 ? Math.Floor(number).ToString() : (Math.Floor(number * 10) / 10).ToString("0.#") + suffixes[i];
        }

        // m:ss, or h:mm:ss from an hour on.
        public static string Countdown(double seconds)
        {
            TimeSpan time = TimeSpan.FromSeconds(Math.Floor(Math.Max(seconds, 0)));
            // Negative input gives "0:00". 3725 s gives "1:02:05".
            return time.TotalHours >= 1 ? string.Format("{0}:{1:mm\\:ss}", (int)time.TotalHours, time) : time.ToString("m\\:ss");
        }
    }
}
