using System;

namespace Zennebex.Cassa.Domain
{
    public static class StringExtensions
    {

        /// <summary>
        /// Quotes become spaces, so the length is unchanged.
        /// </summary>
        public static string RemoveSpecialChars(this string source)
        {
            var result = source.Replace('\'', ' ').Replace('"', ' ');
            return result;
        }

        /// <summary>
        /// Uppercases and truncates to at most length characters; shorter strings are not padded.
        /// </summary>
        public static string ToUpperFixedLength(this string source, int length)
        {
            if (source.Length > length)
                return source.ToUpper().Substring(0, length);
            return source.ToUpper();
        }

        /// <summary>
        /// Always returns exactly length characters: truncated from the right end or padded on the
        /// left.
        /// </summary>
        public static string ToFixedPadLeft(this string source, int length, char character)
        {
            if (source.Length > length)
                return source.Substring(0, length);
            return source.PadLeft(length, character);
        }

        public static string ToFixedPadRight(this string source, int length, char character)
        {
            if (source.Length > length)
                return source.Substring(0, length);
            return source.PadRight(length, character);
        }

        /// <summary>
        /// Null counts as zero.
        /// </summary>
        public static int ToIntWithDecimal(this decimal? source)
        {
            return source.GetValueOrDefault().ToIntWithDecimal();
        }

        /// <summary>
        /// Rounds to cents away from zero, then scales: 12.345 becomes 12.35 and then 1235. Throws
        /// OverflowException beyond int range.
        /// </summary>
        public static int ToIntWithDecimal(this decimal source)
        {
            return Convert.ToInt32(Decimal.Round(source, 2, MidpointRounding.AwayFromZero) * 100);
        }

        /// <summary>
        /// Same conversion as ToIntWithDecimal.
        /// </summary>
        public static int ToEuroCent(this decimal source)
        {
            return Convert.ToInt32(Decimal.Round(source, 2, MidpointRounding.AwayFromZero) * 100);
        }

        public static decimal ToAbsolute(this decimal source)
        {
            return Math.Abs(source);
        }

        public static int ToAbsolute(this int source)
        {
            return Math.Abs(source);
        }
    }
}
