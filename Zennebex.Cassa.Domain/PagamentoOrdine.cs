/*
 * Two payment values, Contante and Carta, numbered 0 and 1.
 */
namespace Zennebex.Cassa.Domain
{
    public enum PagamentoOrdine
    {
        Contante,
        Carta

    }
}
