/*
 * Contract for types that carry a settable Anagrafica named Cliente.
 */
namespace Zennebex.Cassa.Domain
{
    public interface IHasCliente
    {
        Anagrafica Cliente { get; set; }
    }
}
