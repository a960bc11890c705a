/*
 * Produces a new LiteDB ObjectId rendered as its hexadecimal string.
 */
using LiteDB;

namespace Zennebex.Cassa.Domain
{
    public static class IdGenerator
    {
        public static string NewId()
        {
            return ObjectId.NewObjectId().ToString();
        }
    }
}
