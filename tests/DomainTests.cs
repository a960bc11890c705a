/*
 * Checks sale arithmetic and state rules on plain domain objects, with no app or database. It
 * covers totals, the VAT split, discounts, gifts, courses, covers, line numbering, table state
 * changes and conversions. Riga builds the lines. Vendita's sale has 10 x 2 at 10%, 5 x 1 at 22%,
 * and a deleted line of 100 that every total must ignore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Zennebex.Cassa.Domain;

namespace pririto.Tests
{
    public class DomainTests
    {
        static RigaVendita Riga(decimal prezzo, decimal quantita = 1, decimal aliquota = 10, int uscita = 1, bool eliminata = false)
        {
            return new RigaVendita { Id = Guid.NewGuid().ToString(), Prezzo = prezzo, Quantita = quantita, Aliquota = aliquota, Uscita = uscita, Eliminata = eliminata };
        }

        static VenditaAperta Vendita()
        {
            var v = new VenditaAperta { Id = "v1" };
            v.Righe.Add(Riga(10, 2, 10));
            v.Righe.Add(Riga(5, 1, 22));
            v.Righe.Add(Riga(100, 1, 10, eliminata: true));
            return v;
        }

        [Fact]
        public void Totali_IgnoranoRigheEliminate_EApplicanoLoSconto()
        {
            var v = Vendita();
            v.ScontoMaggiorazione.Add(new ScontoMaggiorazione { Tipo = TipoScontoMaggiorazione.SCONTO, Percentuale = 10 });

            // The subtotal is 20 + 5 = 25, skipping the deleted line. A 10% discount takes off
            // 2.5, leaving 22.5. Incasso equals the total until a payment is added, then becomes
            // the paid 30.
            Assert.Equal(25m, v.SubTotale);
            Assert.Equal(22.5m, v.Totale);
            Assert.Equal(2.5m, v.Sconto);
            Assert.Equal(22.5m, v.Incasso);
            v.Pagamento.Add(new PagamentoVendita { Tipo = TipoPagamento.Contante, Importo = 30 });
            Assert.Equal(30m, v.Incasso);

            // The VAT summary splits the undiscounted line totals, with prices including VAT. 20
            // at 10% gives 18.18 + 1.82, and 5 at 22% gives 4.10 + 0.90, each rounded to cents.
            var iva = v.RiepilogoIva.OrderBy(x => x.Aliquota).ToList();
            Assert.Equal(2, iva.Count);
            Assert.Equal("IVA 10%", iva[0].Nome);
            Assert.Equal(18.18m, iva[0].Imponibile);
            Assert.Equal(1.82m, iva[0].Iva);
            Assert.Equal(4.10m, iva[1].Imponibile);
            Assert.Equal(0.90m, iva[1].Iva);
        }

        [Fact]
        public void Riga_PrezzoComprendeImpastoEAggiunte_ELoScontoDiRiga()
        {
            var r = Riga(8, 2);
            r.Impasto = new ImpastoRigaVendita { IdImpasto = "i", Prezzo = 1 };
            r.PiuIngrediente.Add(new IngredienteRigaVendita { IdIngrediente = "a", Prezzo = 0.5m });
            r.MenoIngrediente.Add(new IngredienteRigaVendita { IdIngrediente = "b", Prezzo = 2 });
            // SubTotale = (8 + dough 1 + addition 0.5) x 2 = 19; the removed ingredient's price of
            // 2 is not subtracted.
            Assert.Equal(19m, r.SubTotale);
            r.ScontoMaggiorazione.Add(new ScontoMaggiorazione { Tipo = TipoScontoMaggiorazione.SCONTO, Importo = 0.5m });
            r.ScontoMaggiorazione.Add(new ScontoMaggiorazione { Tipo = TipoScontoMaggiorazione.MAGGIORAZIONE, Percentuale = 10 });
            // Line discounts apply to the unit price: 9.5 - 0.5 = 9, plus 10% = 9.9, times 2 =
            // 19.8.
            Assert.Equal(9.9m, r.PrezzoScontato);
            Assert.Equal(19.8m, r.Totale);
        }

        [Fact]
        public void CambiaTotale_SostituisceLoSconto()
        {
            var v = Vendita();
            // Each CambiaTotale replaces the previous adjustment, so the second leaves one
            // discount of 25 - 15 = 10. AnnullaSconto brings the total back to 25.
            v.CambiaTotale(20);
            v.CambiaTotale(15);
            Assert.Single(v.ScontoMaggiorazione);
            Assert.Equal(10m, v.ScontoMaggiorazione[0].Importo);
            Assert.Equal(15m, v.Totale);
            v.AnnullaSconto();
            Assert.Equal(25m, v.Totale);
        }

        [Fact]
        public void Omaggi_SuVenditaERighe()
        {
            var chiusa = Vendita().Chiusa();
            // Called without arguments, this makes the closed sale a full gift: the total is 0 and
            // the 25 it would have cost is kept in TotaleOmaggio.
            chiusa.ApplicaScontoPercentuale();
            Assert.Equal(0m, chiusa.Totale);
            Assert.True(chiusa.Omaggio);
            Assert.Equal(25m, chiusa.TotaleOmaggio);

            var v = Vendita();
            var prima = v.Righe.Take(1).ToList();
            // prima holds the same line objects as the sale, so marking the first as a gift zeroes
            // it and drops the sale subtotal to the other 5. AnnullaSconto on that list restores
            // 25.
            prima.SegnaComeOmaggio();
            Assert.Equal(0m, prima[0].Totale);
            Assert.Equal(5m, v.SubTotale);
            prima.AnnullaSconto();
            Assert.Equal(25m, v.SubTotale);
        }

        [Fact]
        public void Uscite_AlViaEProssimaDaPreparare()
        {
            var righe = new List<RigaVendita> { Riga(1, uscita: 1), Riga(1, uscita: 2), Riga(1, uscita: 3), Riga(1, uscita: 5, eliminata: true) };
            // Deleted lines are ignored, so the last course is 3, not 5. Before anything is
            // started, AlVia gives only the first course's line.
            Assert.Equal(1, righe.PrimaUscita());
            Assert.Equal(3, righe.UltimaUscita());
            Assert.Single(righe.AlVia());

            // Setting DataAlVia on course 1 makes 2 the next course to prepare. AlVia(3) reaches
            // up to course 3. An empty list starts from course 1.
            righe[0].DataAlVia = DateTime.Now;
            Assert.Equal(2, righe.ProssimaUscitaDaPreparare());
            Assert.Equal(new[] { 2 }, righe.AlVia().Select(x => x.Uscita));
            Assert.Equal(new[] { 2, 3 }, righe.AlVia(3).Select(x => x.Uscita));
            Assert.Equal(2, righe.AlViaPrimaUscita().Count() + righe.Uscita(3).Count());
            Assert.Equal(1, new List<RigaVendita>().ProssimaUscitaDaPreparare());
        }

        [Fact]
        public void Coperti_ContaSoloRigheValideDiCoperto()
        {
            var righe = new List<RigaVendita> { Riga(2, 3), Riga(2, 2), Riga(2, 4, eliminata: true), Riga(9, 1) };
            foreach (var r in righe.Take(3)) r.UsaComeCoperto = true;
            // Covers add up the quantities of valid cover lines: 3 + 2 = 5. The deleted cover line
            // of 4 and the line that is not a cover are skipped.
            Assert.Equal(5, righe.Coperti());
        }

        [Fact]
        public void DettaglioVendita_NumeraEScartaIDoppioni()
        {
            var d = new DettaglioVendita();
            var a = Riga(1);
            d.Add(a);
            d.Add(Riga(1));
            d.Add(a);
            // Adding the same line object again is ignored, so the two distinct lines get numbers
            // 1 and 2.
            Assert.Equal(new[] { 1, 2 }, d.Select(x => x.Linea));
        }

        [Fact]
        public void ServizioTavolo_Transizioni()
        {
            var t = new ServizioTavolo { Id = "1" };
            t.Accomoda(4, null);
            // Accomoda blocks the table with its covers and creates an IdOrario when none is
            // given.
            Assert.Equal(StatoTavolo.Bloccato, t.Stato);
            Assert.Equal(4, t.Coperti);
            Assert.False(string.IsNullOrEmpty(t.IdOrario));

            t.Occupa(3, "v1", "20:00", null);
            t.Preconto(3, "21:00", "Rossi");
            // Preconto moves the table to Conto and keeps the IdOrario set by Occupa instead of
            // taking 21:00.
            Assert.Equal(StatoTavolo.Conto, t.Stato);
            Assert.Equal("20:00", t.IdOrario);

            var figlio = new ServizioTavolo { Id = "2" };
            figlio.Unisci(t);
            // Merging gives the child the parent's sale and marks it UnitoAPadre.
            Assert.Equal(StatoTavolo.UnitoAPadre, figlio.Stato);
            Assert.Equal("v1", figlio.IdVendita);

            var altro = new ServizioTavolo { Id = "3" };
            t.Sposta(altro);
            // Moving hands the sale to the other table and frees this one, leaving IdOrario empty;
            // Libera instead leaves it null.
            Assert.Equal("v1", altro.IdVendita);
            Assert.Equal(StatoTavolo.Libero, t.Stato);
            Assert.Equal("", t.IdOrario);

            altro.Libera();
            Assert.Null(altro.IdOrario);
            Assert.True(StatoTavolo.Paga < StatoTavolo.Attesa && StatoTavolo.Paga > StatoTavolo.Libero);
        }

        [Fact]
        public void StringExtensions_Conversioni()
        {
            // The conversions give null for text that is not a number, empty text included. ToInt
            // truncates 2.9 to 2, and ScorporaIva(10) takes the VAT out of 110, giving 100.
            Assert.Equal(12, "12".ToIntOrNull());
            Assert.Null("dodici".ToIntOrNull());
            Assert.Null("".ToDecimalOrNull());
            Assert.Equal(7m, "7".ToDecimalOrNull());
            Assert.True("3".IsGreaterThanZero());
            Assert.False("0".IsGreaterThanZero());
            Assert.False("x".IsGreaterThanZero());
            Assert.Equal(2, 2.9m.ToInt());
            Assert.Equal(100m, 110m.ScorporaIva(10));
        }
    }
}
