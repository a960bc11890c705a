/*
 * Plain implementation of IVenditaSemplificata with auto-properties only. Nothing derives
 * SubTotale, Totale or the flags, so they hold whatever the creator assigns and are never checked
 * against each other.
 */
using System;

namespace Zennebex.Cassa.Domain
{
    public class VenditaSemplificata : IVenditaSemplificata
    {
        public string Id {get;set;}

        public TipoServizio Tipo {get;set;}

        public DateTime Data {get;set;}

        public string IdTavolo {get;set;}

        public decimal SubTotale {get;set;}

        public decimal Totale {get;set;}
        public long Numero {get;set;}
        public Anagrafica Destinatario {get;set;}
        public DateTime? DataChiusuraFiscale {get;set;}
        public bool Annullata {get;set;}
        public bool Scontrinata {get;set;}
        public bool Registrata {get;set;}
        public bool Fatturata {get;set;}
        public int Coperti {get;set;}
    }
}
