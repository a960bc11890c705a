/*
 * Request payload pairing a sale id with a decimal Totale.
 */
using Zennebex.Cassa.Domain;

namespace pririto.Requests
{
    public class CambiaTotaleRequest
    {
        public string IdVendita { get; set; }
        public decimal Totale { get; set; }
    }
}
