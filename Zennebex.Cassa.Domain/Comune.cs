/*
 * Plain data record with string Id, Nome, Provincia and Citta.
 */
namespace Zennebex.Cassa.Domain
{
    public class Comune
    {
        public string Id { get; set; }
        public string Nome { get; set; }
        public string Provincia { get; set; }
        public string Citta { get; set; }
    }
}
