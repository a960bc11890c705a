/*
 * Flat sale summary with service type, table, totals, number, Destinatario, fiscal closing date,
 * status flags and Coperti; VenditaSemplificata implements it with plain properties.
 */
using System;

namespace Zennebex.Cassa.Domain
{
    public interface IVenditaSemplificata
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
        int Coperti {get;set;}
    }
}
