/*
 * Models a sale as the till holds it. An open sale has rows, sale-level discounts and surcharges,
 * a delivery fee and payments, and a closed sale adds fiscal and status flags. Every total is
 * recomputed on each read: from the rows passed by VenditaExtensions' valid or deleted filters,
 * then the ScontoMaggiorazione list in order, then delivery. DettaglioVendita keeps a row list
 * free of duplicate Ids and numbers its lines, and VenditaComparer matches sales by Id alone.
 */
using LiteDB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zennebex.Cassa.Domain
{
    public class VenditaAperta : IVendita
    {
        public VenditaAperta()
        {
            // Property initializers run before this body, so DataModifica takes the same instant
            // as DataInserimento.
            DataModifica = DataInserimento;
        }

        /// <summary>
        /// LiteDB stores this as the document key.
        /// </summary>
        [BsonId]
        public string Id { get; set; }
        public bool Preconto { get; set; }
        public TipoServizio Tipo { get; set; }
        public DateTime Data { get; set; } = DateTime.Now;
        public int? IdOperatore { get; set; }
        public string IdPadre { get; set; }

        public DateTime DataInserimento { get; set; } = DateTime.Now;
        public DateTime DataModifica { get; set; }


        public long Numero { get; set; }
        public string CodiceLotteria { get; set; }
        public string CodiceParlante { get; set; }
        public int Coperti { get; set; }
        /// <summary>
        /// Identificativo del tavolo a cui si riferisce la vendita, se presente
        /// </summary>
        public string IdTavolo { get; set; }
        /// <summary>
        /// Cliente
        /// </summary>
        public Anagrafica Cliente { get; set; }
        /// <summary>
        /// Destinatario della consegna (se presente, altrimenti vale il cliente)
        /// </summary>
        public Anagrafica Destinatario { get; set; }

        /// <summary>
        /// Data di consegna
        /// </summary>
        public DateTime? DataConsegna { get; set; }

        /// <summary>
        /// Identificativo dell'orario di consegna
        /// </summary>
        public string IdOrario { get; set; }

        /// <summary>
        /// Spese di consegna presenti una sola volta alla fine
        /// </summary>
        public RigaSpeseConsegna SpeseConsegna { get; set; }
        /// <summary>
        /// Righe di dettaglio
        /// </summary>
        public List<RigaVendita> Righe { get; set; } = new List<RigaVendita>();

        /// <summary>
        /// Sconti e maggiorazioni applicati alla vendita
        /// </summary>
        public List<ScontoMaggiorazione> ScontoMaggiorazione { get; set; } = new List<ScontoMaggiorazione>();

        /// <summary>
        /// Riepilogo dell'importo scontato
        /// </summary>
        public decimal Sconto
        {
            // Surcharges and delivery fees raise Totale above SubTotale, so this can turn
            // negative; with no discounts or fees it is zero.
            get { return this.SubTotale - this.Totale; }
            private set { }
        }

        public List<PagamentoVendita> Pagamento { get; set; } = new List<PagamentoVendita>();
        /// <summary>
        /// Totale delle righe valide
        /// </summary>
        public decimal SubTotale
        {
            // Only rows passed by VenditaExtensions.Valide count, each as discounted unit price
            // times quantity.
            get { return VenditaExtensions.Valide(this.Righe).Sum(x => x.PrezzoScontato * x.Quantita); }
            private set { }
        }
        /// <summary>
        /// Totale scontato
        /// </summary>
        public decimal Totale
        {
            // Entries apply in list order, each with its fixed amount first and then its
            // percentage on the running result, so order changes the outcome. Example: a subtotal
            // of 100 with a discount of 10 and 10% gives 90, then 81; a following 5% surcharge
            // gives 85.05. Any type other than SCONTO counts as a surcharge, and a missing amount
            // or percentage counts as zero.
            get {
                decimal result = this.SubTotale;
                foreach (var item in this.ScontoMaggiorazione)
                {
                    if (item.Tipo == TipoScontoMaggiorazione.SCONTO)
                    {
                        result -= item.Importo.GetValueOrDefault();
                        result = result - result * item.Percentuale.GetValueOrDefault(0) / 100;
                    }
                    else
                    {
                        result += item.Importo.GetValueOrDefault();
                        result = result + result * item.Percentuale.GetValueOrDefault(0) / 100;
                    }
                }
                // Delivery is added after every discount and surcharge, so percentages never apply
                // to it.
                if (SpeseConsegna != null)
                {
                    result = result + SpeseConsegna.Prezzo;
                }
                return result;
            }
            private set { }
        }

        public decimal Incasso
        {
            // Overpayment is kept, e.g. 50 paid on 45 gives 50; underpayment still reports the
            // total, e.g. 30 paid on 45 gives 45.
            get { 
                decimal v = this.Pagamento.Sum(x => x.Importo);
                return v > this.Totale ? v : this.Totale ; }
            private set { }
        }

        public string IdNegozio { get; set; }

        public string Nota { get; set; }
        public string NotaFattorino { get; set; }
        public string NotaCucina { get; set; }

        /// <summary>
        /// Riepilogo importi per aliquota
        /// </summary>
        public List<RiepilogoIva> RiepilogoIva
        {
            // Built from valid rows only, grouped by rate and nature.
            get {
                var result = new List<RiepilogoIva>();
                var valideeliminate = VenditaExtensions.Valide(Righe).ToList();
                foreach (var item in valideeliminate.GroupBy(x => new { x.Aliquota, x.Natura }))
                {
                    var totaleriga = item.Sum(x => x.Totale);
                    // Only the taxable part is rounded and VAT is the remainder, so the two always
                    // add back to the group total. Example: 12.20 at 22% gives 10.00 taxable and
                    // 2.20 VAT.
                    var imponibile = decimal.Round(totaleriga.ScorporaIva(item.Key.Aliquota), 2, MidpointRounding.AwayFromZero);
                    result.Add(new RiepilogoIva()
                    {
                        Aliquota = item.Key.Aliquota,
                        Nome = $"IVA {item.Key.Aliquota}%",
                        Imponibile = imponibile,
                        Iva = totaleriga - imponibile,
                        Natura = item.Key.Natura
                    });
                }
                return result;
            }
        }

        /// <summary>
        /// Puts the sale and every current row on the same operator; rows added later are not
        /// touched.
        /// </summary>
        public void ImpostaOperatore(int idoperatore)
        {
            IdOperatore = idoperatore;
            foreach (var item in Righe)
            {
                item.IdOperatore = idoperatore;
            }
        }

    }


    /// <summary>
    /// Add and Insert hide the list methods, so their checks apply only when called through a
    /// DettaglioVendita reference; through List or an interface, the plain list methods run.
    /// </summary>
    public class DettaglioVendita : List<RigaVendita>
    {
        public new void Add(RigaVendita item)
        {
            // A row whose Id is already present is ignored without error.
            if (this.Any(x => x.Id == item.Id))
            {
                return;
            }
            // Line numbers start at 1 and follow the append order, e.g. the third row gets 3.
            item.Linea = Count + 1;
            base.Add(item);
        }

        public new void Insert(int index, RigaVendita item)
        {
            if (this.Any(x => x.Id == item.Id))
                return;
            if (Count > 0)
            {
                foreach (var x in this.FindAll(x => x.Linea > index))
                {
                    x.Linea++;
                }
            }
            base.Insert(index, item);
        }
    }

    public class VenditaChiusa:VenditaAperta
    {

        /// <summary>
        /// Vero se il conto viene chiuso come registrato verso il fiscale (vedi anche Scontrinata e Fatturata)
        /// </summary>
        public bool Registrata { get; set; }
        /// <summary>
        /// Vero se il documento è stato stampato nella stampante fiscale
        /// </summary>
        public bool Scontrinata { get; set; }
        /// <summary>
        /// Vero se il documento è stata transmesso all'AE come fattura elettronica
        /// </summary>
        public bool Fatturata { get; set; }
        /// <summary>
        /// L'ordine è stato annullato
        /// </summary>
        public bool Annullata { get; set; }
        /// <summary>
        /// Vendita interna (usa-bevi)
        /// </summary>
        public bool Interna { get; set; }
        /// <summary>
        /// Identificativo della cassa utilizzata per incassare il conto
        /// </summary>
        public int IdCassa { get; set; }
        /// <summary>
        /// Scontrino fuori cassa
        /// </summary>
        public bool FuoriCassa { get; set; }

        public string IdSospeso { get; set; }

        /// <summary>
        /// A zero-total sale counts as a gift unless it is internal.
        /// </summary>
        public bool Omaggio
        {
            get
            {
                if (Totale == 0)
                {
                    if (Interna)
                        return false;
                    else
                        return true;
                }
                else
                    return false;
            }
            private set { }
        }
        /// <summary>
        /// Vendita delle quantità del menu non a pagamento
        /// </summary>
        public decimal TotaleOmaggio
        {
            get
            {
                // A free sale that is not internal gifts all valid rows, and an internal one gifts
                // nothing. Otherwise only valid rows whose own Totale is zero count, at their
                // SubTotale.
                if (Totale == 0)
                {
                    if (Interna)
                        return 0;
                    else
                        return VenditaExtensions.Valide(Righe).Sum(x => x.SubTotale);
                }
                else
                {
                    return VenditaExtensions.Valide(Righe).Where(x => x.Totale == 0).Sum(x => x.SubTotale);
                }
            }
            private set { }
        }

        public decimal QuantitaOmaggio
        {
            get
            {
                // Same cases as TotaleOmaggio, summing quantities instead of amounts.
                if (Totale == 0)
                {
                    if (Interna)
                        return 0;
                    else
                        return VenditaExtensions.Valide(Righe).Sum(x => x.Quantita);
                }
                else
                {
                    return VenditaExtensions.Valide(Righe).Where(x => x.Totale == 0).Sum(x => x.Quantita);
                }
            }
            private set { }
        }
        public decimal TotaleEliminate
        {
            get
            {
                // Sums SubTotale over the rows VenditaExtensions.Eliminate returns.
                return VenditaExtensions.Eliminate(Righe).Sum(x => x.SubTotale);
            }
            private set { }
        }
        public decimal QuantitaEliminate
        {
            get
            {
                return VenditaExtensions.Eliminate(Righe).Sum(x => x.Quantita);
            }
            private set { }
        }

        /// <summary>
        /// Prepara una vendita per una vendita interna
        /// </summary>
        public void UsaInterna()
        {
            // Clears the cancelled, printed and registered flags; Fatturata is left as it is.
            Interna = true;
            Annullata = false;
            Scontrinata = false;
            Registrata = false;
        }

        public DateTime DataFine { get; set; } = DateTime.Now;

        public DateTime? DataAperturaFiscale { get; set; }
        public DateTime? DataChiusuraFiscale { get; set; }

        public List<RiepilogoVendita> Riepiloghi { get; set; } = new List<RiepilogoVendita>();
    }

    public class RiepilogoVendita
    {
        public string IdProdotto { get; set; }
        public string Nome { get; set; }
        public decimal Aliquota { get; set; }
        public decimal Quantita { get; set; }
        public decimal Prezzo { get; set; }
        public int Reparto { get; set; }
        public string Nota { get; set; }
        public List<PagamentoVendita> Pagamento { get; set; } = new List<PagamentoVendita>();
    }

    public class VenditaComparer : IEqualityComparer<IVendita>
    {
        /// <summary>
        /// Matches by Id alone, so two instances of one sale are equal whatever their other fields
        /// hold.
        /// </summary>
        public bool Equals(IVendita x, IVendita y)
        {
            return x.Id == y.Id;
        }

        public int GetHashCode(IVendita obj)
        {
            // Id must not be null, since its hash code is read directly.
            return obj.Id.GetHashCode();
        }
    }

}
