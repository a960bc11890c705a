/*
 * Two order kinds, Asporto (0) and Domicilio (1).
 */
namespace Zennebex.Cassa.Domain
{
    public enum TipoOrdine
    {
        Asporto,
        Domicilio

    }
}
