/*
 * Derives from Prodotto without adding members, giving a separate type for the same data.
 */
namespace Zennebex.Cassa.Domain
{
    public class Impasto : Prodotto
    {
    }
}
