/*
 * Link record pairing an integer IdOpzione with a string IdProdotto, plus an Obbligatoria flag.
 */
namespace Zennebex.Cassa.Domain
{
    public class AssociazioneOpzioneProdotto
    {
        public int Id { get; set; }

        public int IdOpzione { get; set; }

        public string IdProdotto { get; set; }

        public bool Obbligatoria { get; set; }
    }
}
