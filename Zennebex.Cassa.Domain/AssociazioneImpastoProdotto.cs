/*
 * Link record pairing one IdImpasto with one IdProdotto under an integer Id.
 */
namespace Zennebex.Cassa.Domain
{
    public class AssociazioneImpastoProdotto
    {
        public int Id { get; set; }

        public string IdImpasto { get; set; }

        public string IdProdotto { get; set; }
    }
}
