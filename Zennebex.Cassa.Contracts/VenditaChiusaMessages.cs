/*
 * The full variant inherits IpSource and holds a whole VenditaAperta, while the light one holds
 * only IdVendita.
 */
using Zennebex.Cassa.Domain;

namespace Zennebex.Cassa.Contracts
{
    public class VenditaChiusaFullMessage : FullMessageBase
    {
        public VenditaAperta Vendita { get; set; }
    }

    public class VenditaChiusaMessage
    {
        public string IdVendita { get; set; }
    }
}
