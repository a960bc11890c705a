/*
 * Eight print notification kinds, from Comanda (0) to Prodotto (7).
 */
namespace Zennebex.Cassa.Domain
{
    public enum TipoNotificaStampa
    {
        Comanda,
        CompandaParziale,
        ChiamaUscita,
        Preconto,
        Conto,
        Scontrino,
        Spostamento,
        Prodotto,
        
    }
}
