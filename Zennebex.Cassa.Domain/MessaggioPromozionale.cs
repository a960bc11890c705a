/*
 * Record of a message Testo and Tipo with the StampaSuNonFiscale and StampaSuFiscale flags.
 */
namespace Zennebex.Cassa.Domain
{
    public class MessaggioPromozionale
    {
        public int Id { get; set; }

        public string Testo { get; set; }

        public string Tipo { get; set; }

        public bool StampaSuNonFiscale { get; set; }

        public bool StampaSuFiscale { get; set; }
    }
}
