using System;

namespace NationalInstruments.Internal.SystemApi
{
    /// <summary>
    /// Converts between DateTime and the target's 128-bit timestamp, held as four unsigned 32-bit
    /// words: words 0 and 1 are the low and high halves of an unsigned 64-bit fraction of a second
    /// (units of 2^-64 s), words 2 and 3 the low and high halves of a signed 64-bit count of whole
    /// seconds since 1904-01-01 00:00:00 UTC.
    /// </summary>
    internal static class SysTimestampHelper
    {
        private const long TicksPerSecond = TimeSpan.TicksPerSecond;
        private static readonly DateTime _epoch = new DateTime(1904, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Converts a DateTime to the four words of the target's timestamp; a local time is taken
        /// to UTC first.
        /// </summary>
        /// <param name="value">The time to convert.</param>
        /// <returns>The four words, fraction first.</returns>
        public static uint[] ConvertTimestampUTC(DateTime value)
        {
            if (value.Kind == DateTimeKind.Local)
            {
                value = value.ToUniversalTime();
            }
            long ticks = value.Ticks - _epoch.Ticks;
            long seconds = Math.DivRem(ticks, TicksPerSecond, out long remainder);
            if (remainder < 0)
            {
                seconds--;
                remainder += TicksPerSecond;
            }
            ulong fraction = (ulong)(((UInt128)(ulong)remainder << 64) / TicksPerSecond);
            return new[] { (uint)fraction, (uint)(fraction >> 32), (uint)seconds, (uint)((ulong)seconds >> 32) };
        }

        /// <summary>
        /// Converts the four words of the target's timestamp back to a UTC DateTime, exact to the
        /// tick.
        /// </summary>
        /// <param name="words">The four words, fraction first.</param>
        /// <returns>The time in UTC.</returns>
        public static DateTime ConvertTimestampToDateTime(uint[] words)
        {
            ulong fraction = ((ulong)words[1] << 32) | words[0];
            long seconds = (long)(((ulong)words[3] << 32) | words[2]);
            // The fraction is rounded to the nearest tick, so a converted time comes back whole.
            long fractionTicks = (long)((fraction * (UInt128)TicksPerSecond + ((UInt128)1 << 63)) >> 64);
            return new DateTime(_epoch.Ticks + seconds * TicksPerSecond + fractionTicks, DateTimeKind.Utc);
        }
    }
}
