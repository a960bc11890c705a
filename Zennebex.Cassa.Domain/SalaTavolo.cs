/*
 * Pairs a numeric Id with a Nome and has no behaviour of its own.
 */
namespace Zennebex.Cassa.Domain
{
    public class SalaTavolo
    {
        public int Id { get; set; }
        public string Nome { get; set; }
    }
}
