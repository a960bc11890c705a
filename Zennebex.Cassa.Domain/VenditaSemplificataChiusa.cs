/*
 * Closed-sale summary whose stored fields are plain properties, while its two strings are
 * recomputed on every read: Stato from the status flags and StatoPagamento from the Pagamento
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zennebex.Cassa.Domain
{
    public class VenditaSemplificataChiusa : IVenditaSemplificataChiusa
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
        public bool Interna {get;set;}
        public bool Omaggio {get;set;}
        public bool FuoriCassa {get;set;}

        public DateTime? DataFine {get;set;}
        /// <summary>
        /// Joins each payment's Tipo name with commas, keeping duplicates. Payments Contante and
        /// Carta give "Contante,Carta", and a null or empty list gives "".
        /// </summary>
        public string StatoPagamento
        {
            get
            {
                var result = "";
                if (Pagamento?.Count > 0)
                {
                    result = string.Join(",", Pagamento.Select(x => x.Tipo.ToString()));
                }
                return result;
            }
        }
        public int Coperti { get; set; }
        /// <summary>
        /// The first true flag wins, in the order Annullata, Interna, Fatturata, Scontrinata,
        /// Registrata. Fatturata and Scontrinata both true give "FATTURATA"; with no flag set the
        /// result is empty, and Omaggio and FuoriCassa are never consulted.
        /// </summary>
        public string Stato
        {
            get
            {
                string result = string.Empty;
                if (Annullata)
                {
                    result = "ANNULLATA";

                }
                else if (Interna)
                {
                    result = "INTERNA";
                }
                else if (Fatturata)
                {
                    result = "FATTURATA";
                }
                else if (Scontrinata)
                {
                    result = "SCONTRINATA";
                }
                else if (Registrata)
                {
                    result = "REGISTRATA";
                }

                return result;
            }
        }

        /// <summary>
        /// Starts as an empty list; it can still be set to null, which StatoPagamento tolerates
        /// through the null-conditional check.
        /// </summary>
        public List<PagamentoVendita> Pagamento { get; set; } = new List<PagamentoVendita>();
    }
}
