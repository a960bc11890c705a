/*
 * A property-only message that pairs an IdTavolo string with an IdComanda string.
 */
namespace Zennebex.Cassa.Contracts
{
    public class ComandaRegistrataMessage
    {
        public string IdTavolo { get; set; }

        public string IdComanda { get; set; }
    }
}
