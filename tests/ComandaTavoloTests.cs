/*
 * Exercises order taking for a table, both through Telefono and directly on the view models. Entra
 * configures, logs in and opens a table; the J8 to J10 tests then browse the menu, edit lines and
 * send the order. They check both the screen text and the LiteDB collections reached through Db.
 * The remaining tests build RegistraRigaVenditaTavoloPageViewModel, DettaglioComandaViewModel and
 * PresaComanda directly, calling them inside Schermo.Ui.Invoca. They check how a line is
 * assembled, how lines are grouped by course (Uscita), and how a saved draft for a table is
 * recovered, kept or replaced.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using pririto.Models;
using pririto.ViewModel;
using Xunit;
using Zennebex.Cassa.Domain;
using Zennebex.Servizio.Infrastructure;

namespace pririto.Tests
{
    /// <summary>
    /// J8 the order page, J9 the line editor, J10 covers and sending; the rules they rest on.
    /// </summary>
    public class ComandaTavoloTests
    {
        /// <summary>
        /// Takes an existing Telefono so a test can add catalogue data before logging in. The table
        /// pattern anchors the number and the separator, so "1" does not also match "11" or "12".
        /// </summary>
        static Telefono Entra(string tavolo, Telefono t = null)
        {
            t = t ?? new Telefono();
            t.Configura();
            t.Accedi();
            t.Tocca("^" + tavolo + " \\|");
            t.Attendi("TAVOLO " + tavolo);
            return t;
        }

        /// <summary>
        /// Builds a pattern that matches at the start of the text only when testo appears nowhere
        /// after it. The negative lookahead over [\s\S]* spans line breaks, so Attendi(Senza(x))
        /// waits until x has gone from the screen. testo is inserted as a regex, not escaped.
        /// </summary>
        static string Senza(string testo) => @"\A(?![\s\S]*" + testo + ")";

        /// <summary>
        /// Shortcut to a collection of the LiteDB engine the app writes to, so tests can check what
        /// it persisted.
        /// </summary>
        static LiteDB.ILiteCollection<T> Db<T>() => Engine.Instance.LiteDb.GetCollection<T>();

        [Fact]
        public void J8_MenuRicercaPreferitiOrdine_BozzaRecuperata()
        {
            using (var t = Entra("1"))
            {
                t.Tocca("^Pizze$");
                t.Tocca("^Pizze bianche$");
                t.Attendi("Pizza Quattro formaggi");
                t.Tocca("^INDIETRO$");
                t.Attendi(@"^\[\d+\] Antipasti$");
                t.Scrivi("pi");
                Thread.Sleep(900);
                Assert.Contains("Pizza Quattro formaggi", t.Testo);
                // The two-word search must keep Margherita and drop Quattro formaggi and Diavola.
                // Senza waits for the removal instead of a fixed sleep.
                t.Scrivi("mar pizza");
                var s = t.Attendi(Senza("Quattro formaggi"));
                Assert.Contains("Pizza Margherita", s);
                Assert.DoesNotContain("Pizza Diavola", s);

                t.Tocca("^Preferiti$");
                t.Attendi("Spaghetti alla carbonara");
                // The digit tapped before the quick add sets the course, not the quantity: the
                // order page later lists the spaghetti under the 3rd course and the beer under the
                // 1st, each with quantity 1.
                t.Tocca("^3$");
                t.Tocca(@"^\+$", 3);
                // The quick add reads the course after a short delay: wait for the line.
                Assert.True(SpinWait.SpinUntil(() => Db<RigaVendita>().Count() == 1, 5000));
                t.Tocca("^1$");
                t.Tocca(@"^\+$", 0);
                Assert.True(SpinWait.SpinUntil(() => Db<RigaVendita>().Count() == 2, 5000));
                t.Tocca("^ORDINE$");
                s = t.Attendi("3a USCITA");
                // The regex fixes the order: course 1 with the beer comes before course 3 with the
                // spaghetti, each line headed by its quantity.
                Assert.Matches(@"1a USCITA\n1\n\[\d+\] Birra alla spina[\s\S]*3a USCITA\n1\n\[\d+\] Spaghetti", s);
                // Deleting the first line asks for confirmation; once it is confirmed, the beer
                // must vanish from the page.
                t.Tocca("delete.png", 0);
                t.Rispondi("CONFERMA");
                t.Attendi(Senza("Birra"));

                // Leaving the table keeps the draft. Reopening the table offers to recover it, and
                // the recovered order must still hold the spaghetti in course 3.
                t.Tocca("BackButton");
                t.Tocca("^1 \\|");
                t.Attendi("VUOI RECUPERARLA");
                t.Rispondi("RECUPERA COMANDA");
                t.Tocca("^ORDINE$");
                t.Attendi("3a USCITA\n1\n.*Spaghetti alla carbonara");
            }
        }

        [Fact]
        public void J9_EditorRiga_ImpastoIngredientiOpzioniNotaQuantitaCalice_EModifica()
        {
            using (var t = Entra("2"))
            {
                t.Tocca("^Pizze$");
                t.Tocca("^Pizza Margherita$");
                t.Attendi("SELEZIONA IMPASTO");
                t.Tocca("Impasto integrale");
                t.Tocca("^Basilico");
                t.Tocca("^Ben cotta$");
                t.Tocca("^GIA' AL TAVOLO$");
                t.Tocca("^2$");
                t.Tocca("^-$");
                t.Tocca("aggiungi nota");
                t.Rispondi("senza sale");
                t.Tocca("aggiungi ingredienti");
                t.Scrivi("sal");
                t.Attendi(Senza("Funghi"));
                t.Tocca("Salame piccante");
                t.Tocca("^chiudi$");
                t.Tocca(@"^\+$");
                t.Tocca("^MENU$");
                t.Tocca("^BABY$");
                // Choosing BABY must take the MEZZA PORZIONE choice off the editor.
                t.Attendi(Senza("MEZZA PORZIONE"));
                t.Tocca("^conferma$");
                t.Tocca("^ORDINE$");
                var s = t.Attendi("2a USCITA");
                // The expected block fixes the layout of a line: course, quantity, name and one
                // line after it. Then come BABY, GIA' AL TAVOLO, the note and the dough, then
                // removed ingredients with "-", added ones with "+", and each option as name then
                // value.
                Assert.Matches(@"2a USCITA\n2\n\[\d+\] Pizza Margherita\n.*\n\(BABY\)\nGIA' AL TAVOLO\nNOTA\nsenza sale\nIMPASTO Impasto integrale\n- Basilico\n\+ Salame piccante\nCottura\nBen cotta", s);

                // Reopening the line must show the chosen dough ticked. Lowering the quantity and
                // confirming must update the same line, leaving a single Margherita.
                t.Tocca("Pizza Margherita");
                s = t.Attendi("SELEZIONA IMPASTO");
                Assert.Contains("Impasto integrale | [x]", s);
                t.Tocca("^-$");
                t.Tocca("^conferma$");
                s = t.Attendi(@"2a USCITA\n1\n");
                Assert.Single(Regex.Matches(s, "Pizza Margherita"));
                var pizza = Db<RigaVendita>().FindOne(x => x.IdProdotto == "301");
                // The stored line, read from LiteDB by product id, keeps BABY and a price of 5.00.
                Assert.Equal(new object[] { true, 5.00m }, new object[] { pizza.Baby, pizza.Prezzo });

                t.Tocca("^MENU$");
                t.Tocca("^INDIETRO$");
                t.Tocca("^Bevande$");
                t.Tocca("^Vino rosso della casa$");
                t.Tocca("^CALICE$");
                t.Tocca("^conferma$");
                t.Tocca("^ORDINE$");
                t.Attendi(@"\(CALICE\)");
                var vino = Db<RigaVendita>().FindOne(x => x.IdProdotto == "402");
                // CALICE must store the glass price, 4.50, as the line price.
                Assert.Equal(4.50m, vino.Prezzo);

                // An option whose record is gone is left out of the editor.
                Db<OpzioneProdotto>().DeleteAll();
                t.Tocca("Pizza Margherita");
                Assert.DoesNotContain("Ben cotta", t.Attendi("SELEZIONA IMPASTO"));
            }
        }

        [Fact]
        public void J10_Coperti_ControlliErroreEInvio()
        {
            using (var t = new Telefono())
            {
                // A second cover product is added to the Cassa catalogue before logging in, so
                // sending first asks which cover to use.
                t.Cassa.Dati.Prodotti.Add(new Prodotto { Id = "110", Nome = "Coperto bambino", PrezzoVenditaIvato = 1, UsaComeCoperto = true });
                Entra("3", t);
                t.Tocca("^Preferiti$");
                t.Tocca(@"^\+$", 0);
                t.Tocca("^ORDINE$");
                t.Tocca("completa ordine");
                t.Tocca("invia alla cassa");
                // With a line but no cover chosen, sending is refused.
                t.Attendi("SELEZIONA IL COPERTO PRIMA");
                t.Rispondi("OK");
                t.Tocca("^Coperto \\|");
                t.Tocca("invia alla cassa");
                // With a cover chosen but no count of covers, sending is refused again. The two
                // "+" taps then set 2 covers.
                t.Attendi("INSERIRE IL NUMERO DI  COPERTI");
                t.Rispondi("OK");
                t.Tocca(@"^\+$");
                t.Tocca(@"^\+$");

                // While the table already holds another sale, sending fails and the local draft
                // must stay in LiteDB.
                t.Cassa.Tavolo("3").IdVendita = "altra";
                t.Tocca("invia alla cassa");
                t.Attendi("IL TAVOLO 3 HA GIA' UNA COMANDA APERTA");
                t.Rispondi("OK");
                Assert.True(Db<VenditaAperta>().Exists(x => x.IdTavolo == "3"));

                // Once that is cleared the send goes through. The home shows 2 covers for table 3,
                // and the server sale holds 2 covers, the beer and the Coperto line. The draft and
                // its lines are gone from LiteDB.
                t.Cassa.Tavolo("3").IdVendita = null;
                t.Tocca("invia alla cassa");
                t.Attendi(@"^\[\d+\] 3 \| 2 coperti");
                var v = t.Cassa.VenditaDelTavolo("3");
                Assert.Equal(2, v.Coperti);
                Assert.Equal(new[] { "Birra alla spina", "Coperto" }, v.Righe.Select(x => x.Nome).OrderBy(x => x));
                Assert.False(Db<VenditaAperta>().Exists(x => x.IdTavolo == "3"));
                Assert.Equal(0, Db<RigaVendita>().Count(x => x.IdVendita == v.Id));
            }
        }

        /// <summary>
        /// Wraps a value in SelectableData with its selection set, giving a ticked or unticked
        /// choice for the editor lists.
        /// </summary>
        static SelectableData<T> S<T>(T dato, bool scelto = false) => new SelectableData<T>(dato) { IsSelected = scelto };

        /// <summary>
        /// Creates a line editor for the product with empty choice lists, so RigaVendita() can run
        /// without loading a catalogue; each test fills the lists it needs.
        /// </summary>
        static RegistraRigaVenditaTavoloPageViewModel Editor(Prodotto p)
        {
            return new RegistraRigaVenditaTavoloPageViewModel(new InserisciVenditaTavoloPageViewModel())
            {
                Prodotto = p,
                Impasti = new ObservableCollection<SelectableData<Impasto>>(),
                Meno = new List<SelectableData<Ingrediente>>(),
                Piu = new List<SelectableData<Ingrediente>>(),
                Opzioni = new ObservableCollection<OpzioneProdottoViewModel>()
            };
        }

        [Fact]
        public void RigaExtensions_PrezziImpastoIngredientiOpzioniDaConfermare()
        {
            // Price rules traced: the bottle costs 16. Bicchiere gives the glass price 4.5. Baby
            // wins over Bicchiere but falls back to the full 16 while PrezzoVenditaBabyIvato is
            // unset, and gives 3 once it is 3.
            var vino = new Prodotto { Id = "402", Nome = "Vino", PrezzoVenditaIvato = 16, PrezzoVenditaBicchiereIvato = 4.5m };
            var e = Editor(vino);
            Assert.Equal(16m, e.RigaVendita().Prezzo);
            e.Bicchiere = true;
            Assert.Equal(4.5m, e.RigaVendita().Prezzo);
            e.Baby = true;
            Assert.Equal(16m, e.RigaVendita().Prezzo);
            vino.PrezzoVenditaBabyIvato = 3;
            Assert.Equal(3m, e.RigaVendita().Prezzo);

            var pizza = new Prodotto { Id = "301", Nome = "Pizza", PrezzoVenditaIvato = 7, PesoVariabile = true };
            e = Editor(pizza);
            e.Id = "r1"; e.Uscita = 2; e.Quantita = 3; e.Nota = "nota";
            // Only the ticked dough, the ticked removed ingredient, the ticked addition and the
            // option with a ticked value reach the line. Taglio has no values, so it is left out.
            e.Impasti.Add(S(new Impasto { Id = "D1", Nome = "Classico" }));
            e.Impasti.Add(S(new Impasto { Id = "D2", Nome = "Integrale", PrezzoVenditaIvato = 1.5m }, true));
            e.Meno.Add(S(new Ingrediente { Id = "I1", Nome = "Pomodoro" }, true));
            e.Meno.Add(S(new Ingrediente { Id = "I2", Nome = "Mozzarella" }));
            e.Piu.Add(S(new Ingrediente { Id = "I4", Nome = "Salame", PrezzoVenditaIvato = 1.5m }, true));
            var cottura = new OpzioneProdottoViewModel { Id = 1, Nome = "Cottura" };
            cottura.Valori.Add(S(new OpzioneProdottoValore { Id = 1, Nome = "Normale" }));
            cottura.Valori.Add(S(new OpzioneProdottoValore { Id = 2, Nome = "Ben cotta" }, true));
            e.Opzioni.Add(cottura);
            e.Opzioni.Add(new OpzioneProdottoViewModel { Id = 2, Nome = "Taglio" });

            var r = e.RigaVendita();
            // The line price stays at the product's 7; the dough and addition prices are kept on
            // their own parts.
            Assert.Equal(("r1", 2, 3m, "nota", 7m), (r.Id, r.Uscita, r.Quantita, r.Nota, r.Prezzo));
            Assert.Equal(("D2", "Integrale", 1.5m), (r.Impasto.IdImpasto, r.Impasto.Nome, r.Impasto.Prezzo));
            Assert.Equal("I1", Assert.Single(r.MenoIngrediente).IdIngrediente);
            Assert.Equal(("I4", 1.5m), (Assert.Single(r.PiuIngrediente).IdIngrediente, r.PiuIngrediente[0].Prezzo));
            var o = Assert.Single(r.Opzione);
            Assert.Equal((1, "Cottura", 2, "Ben cotta"), (o.IdOpzione, o.Opzione, o.IdValore, o.Valore));
            // DaConfermare follows PesoVariabile. The line gets Reparto 1, Aliquota 10 and the id
            // of the current PresaComanda draft.
            Assert.True(r.DaConfermare);
            Assert.Equal((1, 10m), (r.Reparto, r.Aliquota));
            Assert.Equal(PresaComanda.Instance.Id, r.IdVendita);

            pizza.PesoVariabile = false;
            // A blank id must be replaced by a fresh one, and unticking every dough leaves Impasto
            // null.
            e.Id = " ";
            e.Impasti[1].IsSelected = false;
            r = e.RigaVendita();
            Assert.False(r.DaConfermare);
            Assert.Null(r.Impasto);
            Assert.False(string.IsNullOrWhiteSpace(r.Id));
        }

        /// <summary>
        /// Minimal line for product 101 with quantity 1; the id doubles as the name so assertions
        /// can follow it.
        /// </summary>
        static RigaVendita Riga(string id) => new RigaVendita { Id = id, IdProdotto = "101", Nome = id, Quantita = 1 };

        [Fact]
        public void Dettaglio_RaggruppatoPerUscitaInOrdine_SpostaERimuovi()
        {
            using (var t = new Telefono(server: false))
            {
                // The view model is driven on Schermo.Ui through Invoca.
                t.Schermo.Ui.Invoca(() =>
                {
                    var righe = Db<RigaVendita>();
                    var d = new DettaglioComandaViewModel();
                    d.Add(Riga("a"), 3);
                    d.Add(Riga("b"), 5);
                    d.Add(Riga("c"), 4);
                    d.Add(Riga("e"), 1);
                    d.Add(Riga("f"), 4);
                    // Groups come out sorted by course whatever the order of adding. Lines keep
                    // their adding order within a group, so c comes before f in course 4.
                    Assert.Equal(new[] { 1, 3, 4, 5 }, d.Select(x => x.Uscita));
                    Assert.Equal(new[] { "c", "f" }, d[2].Righe.Select(x => x.Id));

                    // Adding an existing id again moves the line. "a" leaves course 3, which is
                    // now empty and disappears, and joins course 5 after b. The stored Uscita
                    // follows the move, and all five distinct lines are saved under the current
                    // draft.
                    d.Add(Riga("a"), 5);
                    Assert.Equal(new[] { 1, 4, 5 }, d.Select(x => x.Uscita));
                    Assert.Equal(new[] { "b", "a" }, d[2].Righe.Select(x => x.Id));
                    Assert.Equal(5, righe.FindById("a").Uscita);
                    Assert.Equal(5, righe.Count(x => x.IdVendita == PresaComanda.Instance.Id));

                    // Removing the only line of course 1 drops that group and deletes line e from
                    // LiteDB.
                    d.Remove(d[0].Righe[0]);
                    Assert.Equal(new[] { 4, 5 }, d.Select(x => x.Uscita));
                    Assert.Null(righe.FindById("e"));
                });
            }
        }

        [Fact]
        public void PresaComanda_BozzaInLiteDb_RecuperaONuova()
        {
            using (var t = new Telefono(server: false))
            {
                var vendite = Db<VenditaAperta>();
                Sessione.Operatore = new Operatore { Id = 1 };
                var ui = t.Schermo.Ui;
                // The first call for table 7 finds no draft, so a new one is created and saved
                // with IdTavolo 7.
                ui.Invoca(() => PresaComanda.Recupera("7", null));
                var id = PresaComanda.Instance.Id;
                Assert.Equal("7", vendite.FindById(id).IdTavolo);
                ui.Invoca(() =>
                {
                    PresaComanda.Instance.Dettaglio.Add(Riga("x"), 3);
                    PresaComanda.Instance.Dettaglio.Add(Riga("y"), 1);
                    PresaComanda.Instance.Dettaglio.Add(Riga("z"), 3);
                    // With lines in courses 1 and 3, asking again for table 7 finds a non-empty
                    // draft and asks whether to recover it.
                    PresaComanda.Recupera("7", null);
                });
                t.Attendi("VUOI RECUPERARLA");
                t.Rispondi("RECUPERA COMANDA");
                ui.Invoca(() =>
                {
                    // Recovery keeps the same draft id and rebuilds the course groups from the
                    // saved lines.
                    Assert.Equal(id, PresaComanda.Instance.Id);
                    Assert.Equal(new[] { 1, 3 }, PresaComanda.Instance.Dettaglio.Select(x => x.Uscita));
                    Assert.Equal(new[] { "x", "z" }, PresaComanda.Instance.Dettaglio[1].Righe.Select(x => x.Id).OrderBy(x => x));
                    PresaComanda.Recupera("7", null);
                });
                // A dismissed question keeps the draft.
                t.Attendi("VUOI RECUPERARLA");
                t.Rispondi("back");
                Assert.Equal(3, PresaComanda.Instance.Dettaglio.Sum(x => x.Righe.Count));
                Assert.Equal(3, Db<RigaVendita>().Count(x => x.IdVendita == id));
                ui.Invoca(() => PresaComanda.Recupera("7", null));
                t.Attendi("VUOI RECUPERARLA");
                // A new order deletes the old draft and its lines from LiteDB and starts empty
                // under a new id.
                t.Rispondi("CREA NUOVA COMANDA");
                Assert.NotEqual(id, PresaComanda.Instance.Id);
                Assert.Empty(PresaComanda.Instance.Dettaglio);
                Assert.Null(vendite.FindById(id));
                Assert.Equal(0, Db<RigaVendita>().Count(x => x.IdVendita == id));

                // A draft with no lines is dropped without asking.
                var vuota = PresaComanda.Instance.Id;
                ui.Invoca(() => PresaComanda.Recupera("7", null));
                Assert.DoesNotContain("VUOI RECUPERARLA", t.Testo);
                Assert.Null(vendite.FindById(vuota));
                // Exactly one draft for table 7 remains: the one created by this last call.
                Assert.Equal(1, vendite.Count(x => x.IdTavolo == "7"));
            }
        }
    }
}
