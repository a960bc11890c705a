/*
 * Request payload naming a sale, a product and a decimal quantity, with an IdOperatore that may be
 * null and two boolean flags.
 */
using Zennebex.Cassa.Domain;

namespace pririto.Requests
{
    public class AggiungiDiNuovoRequest
    {
        public string IdVendita { get; set; }
        public int? IdOperatore { get; set; }
        public string IdProdotto { get; set; }
        public decimal Quantita { get; set; }
        public bool AlTavolo { get; set; }
        public bool Bicchiere { get; set; }

    }
}
