/*
 * Plain data record for a shop: Nome, two Recapito, two Fax and two Email strings, a Referente and
 * address strings under a string Id, with no behaviour.
 */
namespace Zennebex.Cassa.Domain
{
    public class Negozio
    {
        public string Id { get; set; }
        public string Nome { get; set; }
        public string Recapito1 { get; set; }
        public string Recapito2 { get; set; }
        public string Fax1 { get; set; }
        public string Fax2 { get; set; }
        public string Email1 { get; set; }
        public string Email2 { get; set; }
        public string Referente { get; set; }
        public string Indirizzo { get; set; }
        public string Cap { get; set; }
        public string Comune { get; set; }
        public string Provincia { get; set; }
    }
}
