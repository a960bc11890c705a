/*
 * Mirrors VenditaChiusaMessages: a FullMessageBase subclass holding a VenditaAperta, and a light
 * message with IdVendita plus a TipoServizio.
 */
using Zennebex.Cassa.Domain;

namespace Zennebex.Cassa.Contracts
{
    public class VenditaRegistrataFullMessage : FullMessageBase
    {
        public VenditaAperta Vendita { get; set; }
    }

    public class VenditaRegistrataMessage
    {
        public string IdVendita { get; set; }
        public TipoServizio Tipo { get; set; }
    }
}
