/*
 * Two amount kinds, PERCENTUALE (0) and FISSO (1).
 */
namespace Zennebex.Cassa.Domain
{
    public enum TipoImporto
    {
        PERCENTUALE,
        FISSO
    }
}
