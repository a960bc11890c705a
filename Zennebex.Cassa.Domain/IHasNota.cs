/*
 * Contract for types that carry a settable Nota string.
 */
namespace Zennebex.Cassa.Domain
{
    public interface IHasNota
    {
        string Nota { get; set; }
    }
}
