/*
 * Receipt kinds NonFiscale (0, the enum default) and Fattura (1).
 */
namespace Zennebex.Cassa.Domain
{
    public enum TipoRicevutaNonFiscale
    {
        NonFiscale,
        Fattura
    }
}
