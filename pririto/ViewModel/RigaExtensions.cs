/*
 * Extension methods that turn four kinds of view model into a RigaVendita sale line. The two page
 * overloads copy the full configuration: the flags, the note, the quantity, the first selected
 * dough, the removed and added ingredients, and the chosen option values. They also choose the
 * price from the glass and baby flags. The two base-view-model overloads build a plain line from
 * ProdottoSelezionato, with quantity 1 and the list price. Every overload stamps the operator from
 * Sessione and sets both dates from a single clock read. Each also defaults Reparto to 1 and
 * Aliquota to 10, and marks the line DaConfermare when the product has a variable price or weight.
 */
using pririto.Models;
using LiteDB;
using Zennebex.Cassa.Domain;
using Zennebex.Servizio.Infrastructure;
using System;
using System.Linq;

namespace pririto.ViewModel
{
    public static class RigaExtensions
    {
        /// <summary>
        /// Keeps s.Id when it is not blank, so a line that is built again keeps its identity; a
        /// null or blank Id gets a new LiteDB ObjectId string. Prodotto, Impasti, Meno, Piu and
        /// Opzioni are all dereferenced, so each must be non-null.
        /// </summary>
        public static RigaVendita RigaVendita(this RegistraRigaVenditaTavoloPageViewModel s)
        {
            var riga = new RigaVendita();
            if (String.IsNullOrWhiteSpace(s.Id))
                riga.Id = ObjectId.NewObjectId().ToString();
            else
                riga.Id = s.Id;
            // When no operator is in session, IdOperatore is left null instead of throwing.
            riga.IdOperatore = Sessione.Operatore?.Id;
            riga.AlTavolo = s.AlTavolo;
            riga.Baby = s.Baby;
            riga.MezzaPorzione = s.MezzaPorzione;
            riga.Bicchiere = s.Bicchiere;
            // DataModifica reuses the DataInserimento value, so a new line has both timestamps
            // equal.
            riga.DataInserimento = DateTime.Now;
            riga.DataModifica = riga.DataInserimento;
            // The order id comes from the PresaComanda singleton, not from the parent view model.
            riga.IdVendita = PresaComanda.Instance.Id;
            riga.Uscita = s.Uscita;
            riga.IdProdotto = s.Prodotto.Id;
            // Only the first selected dough is kept; when no dough is selected, Impasto is null.
            riga.Impasto = s.Impasti.Where(x => x.IsSelected).Select(x => new ImpastoRigaVendita
            {
                IdImpasto = x.Data.Id,
                Nome = x.Data.Nome,
                Prezzo = x.Data.PrezzoVenditaIvato
            }).FirstOrDefault();
            // Each selected removed ingredient becomes one entry that carries its name and its
            // VAT-inclusive price; when none is selected, the list is empty.
            riga.MenoIngrediente = s.Meno.Where(x => x.IsSelected).Select(x => new IngredienteRigaVendita
            {
                IdIngrediente = x.Data.Id,
                Nome = x.Data.Nome,
                Prezzo = x.Data.PrezzoVenditaIvato
            }).ToList();
            riga.Nome = s.Prodotto.Nome;
            riga.Nota = s.Nota;
            riga.PesoVariabile = s.Prodotto.PesoVariabile;
            riga.PiuIngrediente = s.Piu.Where(x => x.IsSelected).Select(x => new IngredienteRigaVendita
            {
                IdIngrediente = x.Data.Id,
                Nome = x.Data.Nome,
                Prezzo = x.Data.PrezzoVenditaIvato
            }).ToList();
            // Example: with Bicchiere set and Baby clear, the price is the glass price. With Baby
            // set, the baby price replaces it, even when Bicchiere is also set. When the product
            // has no baby price, the regular list price is used instead.
            if (s.Bicchiere)
                riga.Prezzo = s.Prodotto.PrezzoVenditaBicchiereIvato;
            else
                riga.Prezzo = s.Prodotto.PrezzoVenditaIvato;
            if (s.Baby)
                riga.Prezzo = s.Prodotto.PrezzoVenditaBabyIvato ?? s.Prodotto.PrezzoVenditaIvato;
            riga.PrezzoVariabile = s.Prodotto.PrezzoVariabile;
            riga.Quantita = s.Quantita;
            riga.Reparto = s.Prodotto.Reparto ?? 1;
            riga.DaConfermare = s.Prodotto.PrezzoVariabile || riga.PesoVariabile;
            // Every selected value of every option adds one OpzioneRigaVendita: an option with two
            // selected values adds two entries, and one with none adds nothing.
            foreach(var opz in s.Opzioni)
            {
                foreach(var val in opz.Valori.Where(x => x.IsSelected).Select(x => x.Data))
                {
                    riga.Opzione.Add(new OpzioneRigaVendita { IdOpzione = opz.Id, Opzione = opz.Nome, IdValore = val.Id, Valore = val.Nome });
                }
            }
            riga.DaConfermare = s.Prodotto.PrezzoVariabile || s.Prodotto.PesoVariabile;
            // When the product has no IvaVendita, the rate falls back to 10.
            riga.Aliquota = s.Prodotto.IvaVendita?.Aliquota ?? 10;
            return riga;
        }

        /// <summary>
        /// Builds a quick line straight from the table's selected product: always a new id,
        /// quantity 1 and the list price. The line has no flags, note, dough, ingredients or
        /// options; the course and the order id come from the base view model.
        /// </summary>
        public static RigaVendita RigaVendita(this VenditaTavoloBaseViewModel s)
        {
            var riga = new RigaVendita();
            riga.Id = ObjectId.NewObjectId().ToString();
            riga.IdOperatore = Sessione.Operatore?.Id;
            riga.DataInserimento = DateTime.Now;
            riga.DataModifica = riga.DataInserimento;
            riga.IdVendita = s.Comanda.Id;
            riga.Uscita = s.Uscita;
            riga.IdProdotto = s.ProdottoSelezionato.Id;
            riga.Nome = s.ProdottoSelezionato.Nome;
            riga.Prezzo = s.ProdottoSelezionato.PrezzoVenditaIvato;
            riga.PesoVariabile = s.ProdottoSelezionato.PesoVariabile;
            riga.PrezzoVariabile = s.ProdottoSelezionato.PrezzoVariabile;
            riga.Quantita = 1;
            riga.Reparto = s.ProdottoSelezionato.Reparto ?? 1;
            riga.DaConfermare = s.ProdottoSelezionato.PrezzoVariabile || riga.PesoVariabile;
            riga.DaConfermare = s.ProdottoSelezionato.PrezzoVariabile || s.ProdottoSelezionato.PesoVariabile;
            riga.Aliquota = s.ProdottoSelezionato.IvaVendita?.Aliquota ?? 10;
            return riga;
        }

        /// <summary>
        /// The same mapping as the table page overload, except that the order id is taken from the
        /// PresaComandaAsporto singleton.
        /// </summary>
        public static RigaVendita RigaVendita(this RegistraRigaVenditaAsportoPageViewModel s)
        {
            var riga = new RigaVendita();
            if (String.IsNullOrWhiteSpace(s.Id))
                riga.Id = ObjectId.NewObjectId().ToString();
            else
                riga.Id = s.Id;
            riga.IdOperatore = Sessione.Operatore?.Id;
            riga.AlTavolo = s.AlTavolo;
            riga.Baby = s.Baby;
            riga.MezzaPorzione = s.MezzaPorzione;
            riga.Bicchiere = s.Bicchiere;
            riga.DataInserimento = DateTime.Now;
            riga.DataModifica = riga.DataInserimento;
            riga.IdVendita = PresaComandaAsporto.Instance.Id;
            riga.Uscita = s.Uscita;
            riga.IdProdotto = s.Prodotto.Id;
            riga.Impasto = s.Impasti.Where(x => x.IsSelected).Select(x => new ImpastoRigaVendita
            {
                IdImpasto = x.Data.Id,
                Nome = x.Data.Nome,
                Prezzo = x.Data.PrezzoVenditaIvato
            }).FirstOrDefault();
            riga.MenoIngrediente = s.Meno.Where(x => x.IsSelected).Select(x => new IngredienteRigaVendita
            {
                IdIngrediente = x.Data.Id,
                Nome = x.Data.Nome,
                Prezzo = x.Data.PrezzoVenditaIvato
            }).ToList();
            riga.Nome = s.Prodotto.Nome;
            riga.Nota = s.Nota;
            riga.PesoVariabile = s.Prodotto.PesoVariabile;
            riga.PiuIngrediente = s.Piu.Where(x => x.IsSelected).Select(x => new IngredienteRigaVendita
            {
                IdIngrediente = x.Data.Id,
                Nome = x.Data.Nome,
                Prezzo = x.Data.PrezzoVenditaIvato
            }).ToList();
            if (s.Bicchiere)
                riga.Prezzo = s.Prodotto.PrezzoVenditaBicchiereIvato;
            else
                riga.Prezzo = s.Prodotto.PrezzoVenditaIvato;
            // The baby price takes precedence over the glass price here too, falling back to the
            // list price when no baby price is set.
            if (s.Baby)
                riga.Prezzo = s.Prodotto.PrezzoVenditaBabyIvato ?? s.Prodotto.PrezzoVenditaIvato;
            riga.PrezzoVariabile = s.Prodotto.PrezzoVariabile;
            riga.Quantita = s.Quantita;
            riga.Reparto = s.Prodotto.Reparto ?? 1;
            riga.DaConfermare = s.Prodotto.PrezzoVariabile || riga.PesoVariabile;
            // Each selected option value becomes its own entry on the line.
            foreach (var opz in s.Opzioni)
            {
                foreach (var val in opz.Valori.Where(x => x.IsSelected).Select(x => x.Data))
                {
                    riga.Opzione.Add(new OpzioneRigaVendita { IdOpzione = opz.Id, Opzione = opz.Nome, IdValore = val.Id, Valore = val.Nome });
                }
            }
            riga.DaConfermare = s.Prodotto.PrezzoVariabile || s.Prodotto.PesoVariabile;
            riga.Aliquota = s.Prodotto.IvaVendita?.Aliquota ?? 10;
            return riga;
        }

        /// <summary>
        /// Quick takeaway line: a new id, quantity 1 and the list price, with the course always set
        /// to 1, whatever the view model holds.
        /// </summary>
        public static RigaVendita RigaVendita(this VenditaAsportoBaseViewModel s)
        {
            var riga = new RigaVendita();
            riga.Id = ObjectId.NewObjectId().ToString();
            riga.IdOperatore = Sessione.Operatore?.Id;
            riga.DataInserimento = DateTime.Now;
            riga.DataModifica = riga.DataInserimento;
            riga.IdVendita = s.Comanda.Id;
            riga.Uscita = 1;
            riga.IdProdotto = s.ProdottoSelezionato.Id;
            riga.Nome = s.ProdottoSelezionato.Nome;
            riga.Prezzo = s.ProdottoSelezionato.PrezzoVenditaIvato;
            riga.PesoVariabile = s.ProdottoSelezionato.PesoVariabile;
            riga.PrezzoVariabile = s.ProdottoSelezionato.PrezzoVariabile;
            riga.Quantita = 1;
            riga.Reparto = s.ProdottoSelezionato.Reparto ?? 1;
            riga.DaConfermare = s.ProdottoSelezionato.PrezzoVariabile || riga.PesoVariabile;
            riga.DaConfermare = s.ProdottoSelezionato.PrezzoVariabile || s.ProdottoSelezionato.PesoVariabile;
            // As in the other overloads, a product without IvaVendita gets a rate of 10.
            riga.Aliquota = s.ProdottoSelezionato.IvaVendita?.Aliquota ?? 10;
            return riga;
        }
    }
}
