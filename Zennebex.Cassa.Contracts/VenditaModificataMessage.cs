/*
 * Holds IdVendita, a TipoServizio and an Anagrafica Destinatario.
 */
using Zennebex.Cassa.Domain;

namespace Zennebex.Cassa.Contracts
{
    public class VenditaModificataMessage
    {
        public string IdVendita { get; set; }
        public TipoServizio Tipo { get; set; }

        public Anagrafica Destinatario { get; set; }

    }
}
