/*
 * Declares two GTIN formats, GTIN13 (value 0) and GTIN8.
 */
namespace Zennebex.Cassa.Domain
{
    public enum FormatoGTIN
    {
        GTIN13,
        GTIN8
    }
}
