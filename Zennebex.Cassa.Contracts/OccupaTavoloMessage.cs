/*
 * A property-only message holding a single Id string.
 */
namespace Zennebex.Cassa.Contracts
{
    public class OccupaTavoloMessage
    {
        public string Id { get; set; }
    }
}
