/*
 * Generic contract whose only member is a settable string Id.
 */
namespace Zennebex.Cassa.Domain
{
    public interface IEntita<T>
    {
        string Id { get; set; }
    }
}
