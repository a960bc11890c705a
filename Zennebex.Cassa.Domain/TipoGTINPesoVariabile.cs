/*
 * Two values, Prezzo (0) and Peso (1), for variable-weight GTINs.
 */
namespace Zennebex.Cassa.Domain
{
    public enum TipoGTINPesoVariabile
    {
        Prezzo,
        Peso
    }
}
