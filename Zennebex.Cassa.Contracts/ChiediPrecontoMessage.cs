/*
 * A property-only message holding IdVendita, IdTavolo and Copie, which defaults to 1.
 */
namespace Zennebex.Cassa.Contracts
{
    public class ChiediPrecontoMessage
    {
        public string IdVendita { get; set; }

        public string IdTavolo { get; set; }

        public int Copie { get; set; } = 1;
    }
}
