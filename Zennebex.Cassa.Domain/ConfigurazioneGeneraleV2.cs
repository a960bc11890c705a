/*
 * General settings record of layout counts, register number, printing and workflow flags, an
 * opening cash amount, scale and barcode switches and a nullable printer timeout, with no
 * behaviour.
 */
namespace Zennebex.Cassa.Domain
{
    public class ConfigurazioneGeneraleV2
    {
        public int Id { get; set; }

        public string VisualizzazioneProdotti { get; set; }

        /// <summary>
        /// Both NumeroProdotti counts default to 4 on construction; all other members start at
        /// their type defaults.
        /// </summary>
        public int NumeroProdottiColonna { get; set; } = 4;

        public int NumeroProdottiRiga { get; set; } = 4;

        public int NumeroCassa { get; set; }

        public bool StampaNonFiscale { get; set; }

        public bool StampaScontrino { get; set; }

        public bool OrdiniOnLine { get; set; }

        public bool CopertoTavoloObbligatorio { get; set; }

        public bool RichiediInvioAiReparti { get; set; }

        public bool InvioAutomaticoAiReparti { get; set; }

        public bool FondoCassa { get; set; }

        public decimal FondoCassaIniziale { get; set; }

        public bool UsaBilancia { get; set; }

        public bool UsaBarcode { get; set; }

        public bool StampaChiediPreconto { get; set; }

        public int? TempoRispostaStampante { get; set; }

        public bool NascondiNonFiscale { get; set; }
    }
}
