/*
 * Five document kinds, Fattura (0) through Generico (4).
 */
namespace Zennebex.Cassa.Domain
{
    public enum TipoDocumento
    {
        Fattura,
        FatturaDifferita,
        DocumentoDiTrasporto,
        NotaDiCredito,
        Generico
    }
}
