using System;
using System.Collections.Generic;
using System.Linq;

namespace Zennebex.Cassa.Domain
{
    /// <summary>
    /// Sale line. The unit price is the list price plus dough and added ingredients; line
    /// discounts and surcharges apply to it in list order, as the sale's own apply to its total.
    /// </summary>
    public class RigaVendita : IPesoPrezzo, IHasNota
    {
        [LiteDB.BsonId]
        public string Id { get; set; }
        public string IdVendita { get; set; }
        public string IdComanda { get; set; }
        public string IdProdotto { get; set; }
        public int? IdOperatore { get; set; }
        public int Linea { get; set; }
        public string Nome { get; set; }
        public string Nota { get; set; }
        public decimal Quantita { get; set; }
        public decimal Prezzo { get; set; }
        public decimal Aliquota { get; set; }
        public string Natura { get; set; }
        public int Reparto { get; set; }
        public int Uscita { get; set; }
        public bool Eliminata { get; set; }
        public bool DaConfermare { get; set; }
        public bool UsaComeCoperto { get; set; }
        public bool AlTavolo { get; set; }
        public bool Baby { get; set; }
        public bool Bicchiere { get; set; }
        public bool MezzaPorzione { get; set; }
        public bool PesoVariabile { get; set; }
        public bool PrezzoVariabile { get; set; }
        public DateTime DataInserimento { get; set; } = DateTime.Now;
        public DateTime DataModifica { get; set; } = DateTime.Now;
        public DateTime? DataInvioAiReparti { get; set; }
        public DateTime? DataAlVia { get; set; }
        public ImpastoRigaVendita Impasto { get; set; }
        public List<IngredienteRigaVendita> MenoIngrediente { get; set; } = new List<IngredienteRigaVendita>();
        public List<IngredienteRigaVendita> PiuIngrediente { get; set; } = new List<IngredienteRigaVendita>();
        public List<OpzioneRigaVendita> Opzione { get; set; } = new List<OpzioneRigaVendita>();
        public List<ScontoMaggiorazione> ScontoMaggiorazione { get; set; } = new List<ScontoMaggiorazione>();

        /// <summary>
        /// Prezzo unitario con impasto e ingredienti aggiunti, prima degli sconti
        /// </summary>
        private decimal PrezzoUnitario
        {
            get { return Prezzo + (Impasto?.Prezzo ?? 0) + (PiuIngrediente?.Sum(x => x.Prezzo) ?? 0); }
        }

        /// <summary>
        /// Prezzo unitario dopo sconti e maggiorazioni di riga
        /// </summary>
        public decimal PrezzoScontato
        {
            get
            {
                decimal result = PrezzoUnitario;
                foreach (var item in ScontoMaggiorazione)
                {
                    var segno = item.Tipo == TipoScontoMaggiorazione.SCONTO ? -1 : 1;
                    result += segno * item.Importo.GetValueOrDefault();
                    result += segno * result * item.Percentuale.GetValueOrDefault(0) / 100;
                }
                return result;
            }
            private set { }
        }

        /// <summary>
        /// Valore lordo della riga
        /// </summary>
        public decimal SubTotale
        {
            get { return PrezzoUnitario * Quantita; }
            private set { }
        }

        /// <summary>
        /// Valore scontato della riga, IVA compresa; zero per un omaggio
        /// </summary>
        public decimal Totale
        {
            get { return PrezzoScontato * Quantita; }
            private set { }
        }
    }

    /// <summary>
    /// Spese di consegna, una riga a parte della vendita
    /// </summary>
    public class RigaSpeseConsegna : RigaVendita
    {
    }

    public class ImpastoRigaVendita
    {
        public string IdImpasto { get; set; }
        public string Nome { get; set; }
        public decimal Prezzo { get; set; }
    }

    public class IngredienteRigaVendita
    {
        public string IdIngrediente { get; set; }
        public string Nome { get; set; }
        public decimal Prezzo { get; set; }
    }

    public class OpzioneRigaVendita
    {
        public int IdOpzione { get; set; }
        public string Opzione { get; set; }
        public int IdValore { get; set; }
        public string Valore { get; set; }
    }
}
