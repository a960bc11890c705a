/*
 * Declares an empty message class that carries no data beyond its type.
 */
namespace Zennebex.Cassa.Contracts
{
    public class EseguiPushMessage
    {
    }
}
