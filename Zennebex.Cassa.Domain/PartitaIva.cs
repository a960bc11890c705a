/*
 * Checks an 11-digit number with a weighted digit sum that must be a nonzero multiple of 10.
 */
using System;

namespace Zennebex.Cassa.Domain
{
    public static class PartitaIva
    {
        /// <summary>
        /// Empty input passes and shorter input is zero-padded. Example 12345678903: even indexes
        /// sum 1+3+5+7+9+3 = 28, odd digits 2,4,6,8,0 map to 4,8,3,7,0 = 22, total 50 passes; all
        /// zeros fail.
        /// </summary>
        public static bool ControllaPartitaIva(this string PartitaIva)
        {
            if (PartitaIva.Length == 0)
                return true;
            if (PartitaIva.Length < 11)
                PartitaIva = PartitaIva.PadLeft(11, '0');
            if (PartitaIva.Length != 11)
                return false;
            int som = 0;
            for (int i = 0; i < 11; i++)
            {
                string s0 = PartitaIva.Substring(i, 1);
                int s1 = "0123456789".IndexOf(s0);
                if (s1 == -1)
                    return false;
                int s = Int32.Parse(s0);
                if ((i % 2) == 1)
                    s = ListaPari[s1];
                som += s;
            }
            return ((som % 10) == 0) && (som != 0);
        }

        /// <summary>
        /// Entry d is 2d with its digits added, so 7 gives 14 and then 5.
        /// </summary>
        private static int[] ListaPari = { 0, 2, 4, 6, 8, 1, 3, 5, 7, 9 };
    }
}
