/*
 * Per-printer filters that decide, from product categories, whether an order or a single product
 * goes to a printer and whether it is highlighted, plus the matching product and room lists. Each
 * associated category carries Escludi and Evidenzia flags. The extension methods read the
 * Evidenzia ones as the included set. When both mode flags are set, StampaSoloCategoriaInclusa
 * wins over StampaSoloSeCategoriaEvidenziata.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zennebex.Cassa.Domain
{
    public class StampanteCategoria
    {
        public string Id { get; set; }
        public bool StampaSoloCategoriaInclusa { get; set; }
        public bool StampaSoloSeCategoriaEvidenziata { get; set; }
        public List<StampanteCategoriaAssociata> Categorie { get; set; } = new List<StampanteCategoriaAssociata>();
    }

    public class StampanteCategoriaAssociata
    {
        public string IdCategoria { get; set; }
        public bool Escludi { get; set; }
        public bool Evidenzia { get; set; }
        public bool Raggruppa { get; set; }
        public bool Conteggio { get; set; }
    }

    public class StampanteProdotto
    {
        public string Id { get; set; }
        public bool StampaSoloProdottoIncluso { get; set; }
        public bool StampaSoloSeProdottoEvidenziato { get; set; }
        public List<StampanteProdottoAssociato> Prodotto { get; set; } = new List<StampanteProdottoAssociato>();
    }

    public class StampanteProdottoAssociato
    {
        public string IdProdotto { get; set; }
        public bool Evidenzia { get; set; }
        public bool Escludi { get; set; }
    }

    public class StampanteSala
    {
        public string Id { get; set; }
        public List<StampanteSalaAssociata> Sale { get; set; } = new List<StampanteSalaAssociata>();
    }

    public class StampanteSalaAssociata
    {
        public int IdSala { get; set; }
    }

    public static class StampanteExtensions
    {
        /// <summary>
        /// In include-only mode this is false only when no product has a highlighted category. In
        /// highlight mode it is true as soon as one highlighted category appears among all the
        /// products' categories. With neither flag it is always true, and an empty product list
        /// gives false in both modes.
        /// </summary>
        public static bool HasCategoriaIncluse(this StampanteCategoria source, IEnumerable<Prodotto> prodotti)
        {
            if (source.StampaSoloCategoriaInclusa)
            {
                var categorie_incluse = source.Categorie.Where(x => x.Evidenzia).Select(x => x.IdCategoria);
                var r = prodotti.Where(x => x.Categorie.Any(xx => categorie_incluse.Contains(xx)));
                if (r.Count() == 0)
                    return false;
            } else if (source.StampaSoloSeCategoriaEvidenziata)
            {
                var categorie_incluse = source.Categorie.Where(x => x.Evidenzia).Select(x => x.IdCategoria).ToList();
                var categorie_operazione = prodotti.SelectMany(x => x.Categorie).ToList();
                foreach (var item in categorie_incluse)
                {
                    if (categorie_operazione.Contains(item))
                        return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Null settings print everything. In include-only mode only highlighted categories count
        /// and Escludi is ignored; otherwise any excluded category blocks the product. Example:
        /// with A highlighted and B excluded, a product in A and B prints in include-only mode but
        /// not otherwise.
        /// </summary>
        public static bool IsDaStampare(this StampanteCategoria source, Prodotto prodotto)
        {
            if (source == null)
                return true;
            var categorie_incluse = source.Categorie.Where(x => x.Evidenzia).Select(x => x.IdCategoria);
            var categorie_escluse = source.Categorie.Where(x => x.Escludi).Select(x => x.IdCategoria);
            if (source.StampaSoloCategoriaInclusa)
            {
                return prodotto.Categorie.Any(xx => categorie_incluse.Contains(xx));
            }
            else if (prodotto.Categorie.Any(xx => categorie_escluse.Contains(xx)))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Both flags give the same test, a product category among the highlighted ones; with
        /// neither flag set, or null settings, nothing is highlighted.
        /// </summary>
        public static bool IsEvidenziata(this StampanteCategoria source, Prodotto prodotto)
        {
            if (source == null)
                return false;
            var categorie_incluse = source.Categorie.Where(x => x.Evidenzia).Select(x => x.IdCategoria);
            var tutte_le_categorie = prodotto.Categorie;
            if (source.StampaSoloCategoriaInclusa)
            {
                return prodotto.Categorie.Any(xx => categorie_incluse.Contains(xx));
            }
            else if (source.StampaSoloSeCategoriaEvidenziata)
            {
                if (categorie_incluse.Intersect(tutte_le_categorie).Count() > 0)
                    return true;
            }
            return false;
        }
    }
}
