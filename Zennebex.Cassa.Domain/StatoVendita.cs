/*
 * Sale states with explicit values 0 to 6, Scontrinata first.
 */
namespace Zennebex.Cassa.Domain
{
    public enum StatoVendita
    {
        Scontrinata=0,
        Registrata=1,
        Aperta=2,
        Annullata=3,
        Reso=4,
        Fatturata=5,
        Interna=6
    }
}
