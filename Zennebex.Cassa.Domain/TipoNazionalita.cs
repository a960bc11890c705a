/*
 * Three nationality classes: Italiana, IntraUE and ExtraUE, numbered 0 to 2.
 */
namespace Zennebex.Cassa.Domain
{
    public enum TipoNazionalita
    {
        Italiana,
        IntraUE,
        ExtraUE

    }
}
