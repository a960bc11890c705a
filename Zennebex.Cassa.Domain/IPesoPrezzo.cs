/*
 * Two independent flags, PesoVariabile and PrezzoVariabile, with no rule linking them.
 */
namespace Zennebex.Cassa.Domain
{
    public interface IPesoPrezzo
    {
        bool PesoVariabile { get; set; }
        bool PrezzoVariabile { get; set; }
    }
}
