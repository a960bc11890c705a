/*
 * Declares an empty message class with no properties to set.
 */
namespace Zennebex.Cassa.Contracts
{
    public class TavoliSincronizzatiMessage
    {
    }
}
