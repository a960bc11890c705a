/*
 * Describes a network printer reached by Ip and Porta, with a switch to disable it and flags for
 * which document kinds it prints.
 */
namespace Zennebex.Cassa.Domain
{
    public class Stampante
    {
        public string Id { get; set; }
        public bool Disattivata { get; set; }
        public string Nome { get; set; }

        public string Ip { get; set; }
        public int Porta { get; set; }

        public string Provider { get; set; }
        public string Ricevuta { get; set; }

        /// <summary>
        /// Every document-kind flag starts false, so a new printer has each kind switched off until
        /// it is set.
        /// </summary>
        public bool StampaFiscale { get; set; } = false;
        public bool StampaNonFiscale { get; set; } = false;
        public bool StampaComanda { get; set; } = false;

        public bool StampaFattura { get; set; } = false;

        public bool StampaSegueUscita { get; set; } = false;

        public bool StampaAsporto { get; set; } = false; 

        public bool StampaPreparazione { get; set; } = false;
    }
}
