/*
 * Two rounding modes, Eccesso (0) and Difetto (1).
 */
namespace Zennebex.Cassa.Domain
{
   public enum TipoArrotondamento
    {
        Eccesso,
        Difetto
    }
}
