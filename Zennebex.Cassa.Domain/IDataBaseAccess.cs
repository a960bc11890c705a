/*
 * Contract exposing the database path as a string from one method.
 */
namespace Zennebex.Cassa.Domain
{
    public interface IDataBaseAccess
    {
        string DatabasePath();
    }
}
