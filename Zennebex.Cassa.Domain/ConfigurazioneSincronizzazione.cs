/*
 * Settings record with ApiUrl, ClientId, ClientSecret and an Automatica flag; Id is always
 * initialised to the constant configurazione.
 */
namespace Zennebex.Cassa.Domain
{
    public class ConfigurazioneSincronizzazione
    {
        public string Id { get; private set; } = "configurazione";

        public string ApiUrl { get; set; }

        public string ClientId { get; set; }

        public string ClientSecret { get; set; }

        public bool Automatica { get; set; }
    }
}
