/*
 * Holds IdVendita, IdComanda and Orario, each a plain string.
 */
namespace Zennebex.Cassa.Contracts
{
    public class OrarioModificatoMessage
    {
        public string IdVendita { get; set; }

        public string IdComanda { get; set; }

        public string Orario { get; set; }
    }
}
