/*
 * Ricevuta holds what every receipt of a sale shares: sale id and number, date, table, an optional
 * operator, Incasso, note, the FuoriCassa flag, and the sale's lines, payments and discounts or
 * surcharges, with the three lists starting empty. RicevutaScontrino adds two codes, and
 * RicevutaNonFiscale adds its kind, a customer record, a company and whether a scontrino was also
 * issued.
 */
using System;
using System.Collections.Generic;

namespace Zennebex.Cassa.Domain
{
    /// <summary>
    /// Fields common to the receipts generated from a sale.
    /// </summary>
    public abstract class Ricevuta
    {
        public string IdVendita { get; set; }
        public DateTime Data { get; set; }
        public string NumeroTavolo { get; set; }
        public int? IdOperatore { get; set; }
        public decimal Incasso { get; set; }
        public long NumeroVendita { get; set; }
        public string Nota { get; set; }
        public bool FuoriCassa { get; set; }
        public List<RigaVendita> Righe { get; set; } = new List<RigaVendita>();
        public List<PagamentoVendita> Pagamento { get; set; } = new List<PagamentoVendita>();
        public List<ScontoMaggiorazione> ScontoMaggiorazione { get; set; } = new List<ScontoMaggiorazione>();
    }

    public class RicevutaScontrino : Ricevuta
    {
        public string CodiceLotteria { get; set; }
        public string CodiceParlante { get; set; }
    }

    public class RicevutaNonFiscale : Ricevuta
    {
        public TipoRicevutaNonFiscale Tipo { get; set; }
        public Anagrafica Cliente { get; set; }
        public Azienda Azienda { get; set; }
        public bool ScontrinoEmesso { get; set; }
    }
}
