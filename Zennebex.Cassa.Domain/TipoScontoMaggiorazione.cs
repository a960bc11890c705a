/*
 * Adjustment kinds SCONTO (0) and MAGGIORAZIONE (1), used by ScontoMaggiorazione entries.
 */
namespace Zennebex.Cassa.Domain
{
    public enum TipoScontoMaggiorazione
    {
        SCONTO,
        MAGGIORAZIONE
    }

}
