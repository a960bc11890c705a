/*
 * Five cash movement kinds, Incasso (0) through Resto (4).
 */
namespace Zennebex.Cassa.Domain
{
    public enum TipoMovimentoCassa
    {
        Incasso,
        Prelievo,
        Versamento,
        Azzeramento,
        Resto
    }
}
