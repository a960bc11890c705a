/*
 * Seven payment kinds, from Contante (0) to Bonifico (6).
 */
namespace Zennebex.Cassa.Domain
{
    public enum TipoPagamento
    {
        Contante,
        Carta,
        Ticket,
        Sospeso,
        Assegno,
        Generico,
        Bonifico
    }
}
