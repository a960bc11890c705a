/*
 * Plain data record with an integer Id, a Nome and an Ip string.
 */
namespace Zennebex.Cassa.Domain
{
    public class CassaSecondaria
    {
        public int Id { get; set; }

        public string Nome { get; set; }

        public string Ip { get; set; }
    }
}
