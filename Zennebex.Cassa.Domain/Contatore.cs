/*
 * Record holding an integer Numero and Anno under a string Id.
 */
namespace Zennebex.Cassa.Domain
{
    public class Contatore
    {
        public string Id { get; set; }

        public int Numero { get; set; }
        public int Anno { get; set; }
    }
}
