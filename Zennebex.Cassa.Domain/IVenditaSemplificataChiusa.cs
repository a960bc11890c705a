/*
 * Summary of a closed sale that repeats the simplified sale fields and adds Interna, Omaggio,
 * FuoriCassa and DataFine, plus two read-only strings. In VenditaSemplificataChiusa, Stato is
 * derived from the flags and StatoPagamento from the payment list.
 */
using System;

namespace Zennebex.Cassa.Domain
{
    public interface IVenditaSemplificataChiusa
    {
        string Id {get;set;}

        TipoServizio Tipo {get;set;}

        DateTime Data {get;set;}

        string IdTavolo {get;set;}

        decimal SubTotale {get;set;}

        decimal Totale {get;set;}
        long Numero {get;set;}
        Anagrafica Destinatario {get;set;}
        DateTime? DataChiusuraFiscale {get;set;}
        bool Annullata {get;set;}
        bool Scontrinata {get;set;}
        bool Registrata {get;set;}
        bool Fatturata {get;set;}
        bool Interna {get;set;}
        bool Omaggio {get;set;}
        bool FuoriCassa {get;set;}

        DateTime? DataFine {get;set;}
        string StatoPagamento
        {
            get;
        }
        int Coperti {get;set;}
        string Stato
        {
            get;
        }
    }
}
