/*
 * Formatting and parsing helpers for fixed-width text, euro cents, VAT and number input. The
 * fixed-width helpers cut longer text to its first characters and only pad shorter text. The cent
 * conversions round to two decimals, half away from zero, before scaling. Parsing follows the
 * current culture's separators.
 */
using System;
using System.Globalization;

namespace Zennebex.Cassa.Domain
{
    public static class StringExtensions
    {

        public static string RemoveSpecialChars(this string source)
        {
            // Apostrophes and double quotes become spaces, so the length is unchanged.
            return source.Replace('\'', ' ').Replace('"', ' ');
        }

        /// <summary>
        /// Upper-cases with the current culture's rules, then cuts to length; shorter text is not
        /// padded.
        /// </summary>
        public static string ToUpperFixedLength(this string source, int length)
        {
            if (source.Length > length)
                return source.ToUpper().Substring(0, length);
            return source.ToUpper();
        }

        /// <summary>
        /// Example: "42" with length 5 and '0' gives "00042"; "123456" with length 5 gives "12345",
        /// with the right side dropped.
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

        public static int ToIntWithDecimal(this decimal? source)
        {
            // A null amount counts as zero.
            return source.GetValueOrDefault().ToIntWithDecimal();
        }

        public static int ToIntWithDecimal(this decimal source)
        {
            // Example: 12.345 rounds to 12.35 and gives 1235. Convert.ToInt32 throws
            // OverflowException beyond the int range, about 21 million euro.
            return Convert.ToInt32(Decimal.Round(source, 2, MidpointRounding.AwayFromZero) * 100);
        }

        /// <summary>
        /// Same conversion as ToIntWithDecimal, e.g. 2.005 gives 201.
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

        /// <summary>
        /// Whole part of the value, e.g. a sum of quantities as a count.
        /// </summary>
        public static int ToInt(this decimal source)
        {
            // Truncates toward zero, e.g. -2.7 gives -2, and throws OverflowException outside the
            // int range.
            return Decimal.ToInt32(source);
        }

        /// <summary>
        /// Amount without VAT from an amount that includes it, e.g. 110 at 10 gives 100.
        /// </summary>
        public static decimal ScorporaIva(this decimal lordo, decimal aliquota)
        {
            return lordo * 100 / (100 + aliquota);
        }

        /// <summary>
        /// Null when the text is not a whole number.
        /// </summary>
        public static int? ToIntOrNull(this string source)
        {
            int result;
            return int.TryParse(source, NumberStyles.Integer, CultureInfo.CurrentCulture, out result) ? result : (int?)null;
        }

        /// <summary>
        /// Null when the text is not a number in the current culture.
        /// </summary>
        public static decimal? ToDecimalOrNull(this string source)
        {
            decimal result;
            return decimal.TryParse(source, NumberStyles.Number, CultureInfo.CurrentCulture, out result) ? result : (decimal?)null;
        }

        public static bool IsGreaterThanZero(this string source)
        {
            // A null or non-numeric text parses to null, which compares false, so it counts as not
            // greater than zero.
            return source.ToDecimalOrNull() > 0;
        }
    }
}
