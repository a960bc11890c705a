/*
 * Holds catalog data for products and their options. Prodotto keeps several sale prices (standard,
 * bicchiere, and a baby price that may be null), an optional Reparto, an AliquotaIva for sales and
 * usage flags. OpzioneProdotto names an option, and OpzioneProdottoValore is one of its values,
 * tied to it by IdOpzione.
 */
using System.Collections.Generic;

namespace Zennebex.Cassa.Domain
{
    /// <summary>
    /// Catalog product; Impasto and Ingrediente are products too.
    /// </summary>
    public class Prodotto : IPesoPrezzo
    {
        public string Id { get; set; }
        public string Nome { get; set; }
        /// <summary>
        /// Starts empty, so it is never null unless replaced.
        /// </summary>
        public List<string> Categorie { get; set; } = new List<string>();
        public decimal PrezzoVenditaIvato { get; set; }
        public decimal PrezzoVenditaBicchiereIvato { get; set; }
        public decimal? PrezzoVenditaBabyIvato { get; set; }
        public int? Reparto { get; set; }
        public AliquotaIva IvaVendita { get; set; }
        public bool PesoVariabile { get; set; }
        public bool PrezzoVariabile { get; set; }
        public bool UsaComeCoperto { get; set; }
        public bool UsaComePreferito { get; set; }
        public bool UsaComeBicchiere { get; set; }
    }

    public class OpzioneProdotto
    {
        public int Id { get; set; }
        public string Nome { get; set; }
    }

    public class OpzioneProdottoValore
    {
        public int Id { get; set; }
        public int IdOpzione { get; set; }
        public string Nome { get; set; }
    }
}
