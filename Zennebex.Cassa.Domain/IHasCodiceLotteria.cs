/*
 * Contract for types that carry a settable CodiceLotteria string.
 */
namespace Zennebex.Cassa.Domain
{
    public interface IHasCodiceLotteria
    {
        string CodiceLotteria { get; set; }
    }
}
