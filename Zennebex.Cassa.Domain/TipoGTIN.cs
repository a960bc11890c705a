/*
 * Two GTIN kinds, Fisso (0) and Variabile (1).
 */
namespace Zennebex.Cassa.Domain
{
    public enum TipoGTIN
    {
        Fisso,
        Variabile
    }
}
