/*
 * Closing summary record: a period with timestamps, a register number, TotaleChiusuraFiscale
 * subtotals per document kind, per-cover totals and decimal amounts per payment kind. Totale is
 * computed on read from four of the subtotals, and every TotaleChiusuraFiscale derives Sconto from
 * its own SubTotale and Totale, so only those two carry data.
 */
using LiteDB;
using System;
using System.Collections.Generic;

namespace Zennebex.Cassa.Domain
{
    public class ChiusuraFiscale
    {
        public ChiusuraFiscale()
        {
            // Each new instance gets a fresh LiteDB ObjectId as a hex string; the public setter
            // still lets callers overwrite it.
            Id = ObjectId.NewObjectId().ToString();
        }

        public string Id { get; set; }

        public DateTime DataInizio { get; set; }

        public DateTime DataFine { get; set; }
        public DateTime Data { get; set; }

        public DateTime? DataSincronizzazione { get; set; }

        public int NumeroCassa { get; set; }

        /// <summary>
        /// Every subtotal starts as an empty instance rather than null, which Totale relies on when
        /// it reads Fiscale, NonFiscale, Fattura and Interna.
        /// </summary>
        public TotaleChiusuraFiscale Fiscale { get; set; } = new TotaleChiusuraFiscale();
        public TotaleChiusuraFiscale NonFiscale { get; set; } = new TotaleChiusuraFiscale();
        public TotaleChiusuraFiscale Fattura { get; set; } = new TotaleChiusuraFiscale();
        public TotaleChiusuraFiscale Interna { get; set; } = new TotaleChiusuraFiscale();

        public TotaleChiusuraFiscale FuoriCassaFattura { get; set; } = new TotaleChiusuraFiscale();
        public TotaleChiusuraFiscale FuoriCassaFiscale { get; set; } = new TotaleChiusuraFiscale();
        public TotaleChiusuraFiscale FuoriCassaNonFiscale { get; set; } = new TotaleChiusuraFiscale();

        public TotaleChiusuraFiscale TotaneFiscale { get; set; } = new TotaleChiusuraFiscale();

        public TotaleChiusuraFiscale TotaleNonFiscale { get; set; } = new TotaleChiusuraFiscale();

        public List<TotaleChiusuraCoperto> Coperti { get; set; } = new List<TotaleChiusuraCoperto>();

        /// <summary>
        /// Rebuilt on every read from Fiscale, NonFiscale, Fattura and Interna only; the FuoriCassa
        /// and other subtotals are excluded. The empty setter discards assignments, including the
        /// Sconto in the initializer, yet the result still matches: subtotals 100 and 50 with
        /// totals 90 and 50 give Sconto 150 − 140 = 10.
        /// </summary>
        public TotaleChiusuraFiscale Totale
        {
            get
            {
                return new TotaleChiusuraFiscale
                {
                    SubTotale =  Fiscale.SubTotale + NonFiscale.SubTotale + Fattura.SubTotale + Interna.SubTotale,
                    Totale = Fiscale.Totale + NonFiscale.Totale + Fattura.Totale + Interna.Totale,
                    Sconto = Fiscale.Sconto + NonFiscale.Sconto + Fattura.Sconto + Interna.Sconto,
                };
            }
            set { }
        }

        public decimal Contante { get; set; }

        public decimal Carta { get; set; }

        public decimal Assegno { get; set; }

        public decimal Sospeso { get; set; }

        public decimal Ticket { get; set; }

        public decimal Generico { get; set; }
        public decimal Bonifico { get; set; }
    }

    public class TotaleChiusuraCoperto
    {
        public string Nome { get; set; }

        public decimal Quantita { get; set; }

        public decimal Totale { get; set; }
    }

    public class TotaleChiusuraPagamento
    {
        public TipoPagamento Tipo { get; set; }

        public decimal Totale { get; set; }
    }

    public class TotaleChiusuraFiscale
    {
        public decimal SubTotale { get; set; }

        public decimal Totale { get; set; }

        /// <summary>
        /// Derived as SubTotale minus Totale and never stored; SubTotale 20.00 and Totale 18.50
        /// give 1.50, and a Totale above SubTotale gives a negative value.
        /// </summary>
        public decimal Sconto { get { return SubTotale - Totale; } set { } }
    }
}
