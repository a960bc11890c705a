/*
 * Link record pairing an IdIngrediente with an IdProdotto, with an Eliminabile flag on the
 * pairing.
 */
namespace Zennebex.Cassa.Domain
{
    public class AssociazioneIngredienteProdotto
    {
        public int Id { get; set; }

        public string IdIngrediente { get; set; }

        public string IdProdotto { get; set; }

        public bool Eliminabile { get; set; }
    }
}
