/*
 * A property-only message that pairs IdVendita with a Denominazione string.
 */
namespace Zennebex.Cassa.Contracts
{
    public class NomeAsportoModificatoMessage
    {
        public string IdVendita { get; set; }

        public string Denominazione { get; set; }
    }
}
