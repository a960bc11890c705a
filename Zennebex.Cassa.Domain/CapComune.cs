/*
 * Plain data record holding Cap, Provincia, Codice and Comune strings under a string Id.
 */
namespace Zennebex.Cassa.Domain
{
    public class CapComune
    {
        public string Id { get; set; }
        public string Cap { get; set; }
        public string Provincia { get; set; }
        public string Codice { get; set; }
        public string Comune { get; set; }
    }
}
