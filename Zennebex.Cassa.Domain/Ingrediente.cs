/*
 * Subclass of Prodotto whose hash code is taken from Id alone.
 */
namespace Zennebex.Cassa.Domain
{
    public class Ingrediente : Prodotto
    {
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
