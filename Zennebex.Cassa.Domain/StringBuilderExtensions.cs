/*
 * Returns a builder's text and empties it in one call, so the same builder can be reused.
 */
using System.Text;

namespace Zennebex.Cassa.Domain
{
    public static class StringBuilderExtensions
    {
        public static string GetAndClear(this StringBuilder source)
        {
            var result = source.ToString();
            source.Clear();
            return result;
        }
    }
}
