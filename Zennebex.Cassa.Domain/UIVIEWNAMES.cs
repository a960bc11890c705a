/*
 * String constants for page names, each ending in "Page". Several constant names differ from their
 * values: VAI_A_IMPOSTAZIONI holds "MenuPage", MENO_INGREDIENTE holds "RimuoviIngredientePage" and
 * PIU_INGREDIENTE holds "AggiungiIngredientePage". When tracing where a page is used, search for
 * the string value rather than the constant name.
 */
namespace Zennebex.Cassa.Domain
{
    public static class UIVIEWNAMES
    {
        public const string LOGIN= "LoginPage";
        public const string CONFIGURAZIONE= "ConfiguraGeneralePage";
        public const string HOME_RISTO = "RistorantePage"; 
        public const string HOME = "HomePage";
        public const string VAI_AL_CONTO = "ContoPage";
        public const string VAI_AL_PAGAMENTO = "ViaAlPagamentoPage";
        public const string VAI_A_IMPOSTAZIONI = "MenuPage";
        public const string VAI_A_CHIUDI_CASSA = "ChiudiCassaPage";
        public const string INSERISCI_VENDITA_DELIVERY = "InserisciVenditaDeliveryPage";
        public const string MODIFICA_VENDITA_DELIVERY = "ModificaVenditaDeliveryPage";
        public const string REGISTRA_ASPORTO = "RegistraAsportoPage";
        public const string REGISTRA_COMANDA = "RegistraComandaPage";
        public const string REGISTRA_COMANDA_OPZIONI = "RegistraOpzioneComandaPage";
        public const string REGISTRA_VENDITA = "RegistraVenditaPage";
        public const string INSERISCI_VENDITA_GENERICA = "InserisciVenditaGenericaPage";
        public const string SINCRONIZZA="SincronizzaPage";
        public const string MODIFICA_IMPASTO = "ModificaImpastoPage";
        public const string MENO_INGREDIENTE = "RimuoviIngredientePage";
        public const string PIU_INGREDIENTE = "AggiungiIngredientePage";
        public const string STAMPA_COMANDA = "StampaComandaPage";
        public const string SELEZIONA_CLIENTE  = "SelezionaClientePage";
    }
}
