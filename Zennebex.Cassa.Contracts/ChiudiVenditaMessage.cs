/*
 * Holds IdVendita and an IdTavoli list that starts empty rather than null.
 */
using System.Collections.Generic;

namespace Zennebex.Cassa.Contracts
{
    public class ChiudiVenditaMessage
    {
        public string IdVendita { get; set; }

        public List<string> IdTavoli { get; set; } = new List<string>();
    }
}
