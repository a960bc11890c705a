/*
 * Builds random strings of the requested length, drawing each character from lowercase letters and
 * digits.
 */
using System;
using System.Text;

namespace Zennebex.Cassa.Domain
{
    public static class StringHelper
    {
        private const string Caratteri = "abcdefghijklmnopqrstuvwxyz0123456789";

        public static string Random(int size)
        {
            StringBuilder builder = new StringBuilder();
            Random random = new Random();
            // A size of zero or less gives an empty string.
            for (int i = 0; i < size; i++)
            {
                char ch = Caratteri[random.Next(0, Caratteri.Length)];
                builder.Append(ch);
            }
            return builder.ToString();
        }
    }
}
