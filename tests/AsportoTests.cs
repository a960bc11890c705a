/*
 * Drives a Telefono through the take-away list and order editor, and checks the screen text, the
 * server's take-aways in Cassa.Asporti and the local LiteDB tables. Orders reach the server either
 * through its API or by tapping 'invia alla cassa' on the phone. The helpers build on one another:
 * Lista configures and logs in only while the settings page shows, then opens the list; Nuovo
 * opens an empty take-away from it; Dati fills the name on the general data page; and Invia
 * confirms, taps the given times and sends.
 */
using System.Collections.Generic;
using System.Linq;
using pririto.Models;
using Xunit;
using Zennebex.Cassa.Domain;
using Zennebex.Servizio.Infrastructure;

namespace pririto.Tests
{
    /// <summary>
    /// J21 the take-away list, J22 the take-away order; the rules they rest on.
    /// </summary>
    public class AsportoTests
    {
        /// <summary>
        /// Takes an existing Telefono so a test can return to the list after other steps; when none
        /// is given a new one is made, and the caller disposes it.
        /// </summary>
        static Telefono Lista(Telefono t = null)
        {
            t = t ?? new Telefono();
            // A fresh phone still shows IMPOSTAZIONI, so configuration and login run only then; a
            // logged-in phone goes straight to MENU.
            if (t.Testo.Contains("IMPOSTAZIONI"))
            {
                t.Configura();
                t.Accedi();
            }
            t.Tocca("^MENU$");
            t.Tocca("^ASPORTO$");
            t.Attendi("ELENCO ASPORTI");
            return t;
        }

        static Telefono Nuovo(Telefono t = null)
        {
            t = Lista(t);
            t.Tocca("nuovo asporto");
            t.Attendi(@"NUOVO ASPORTO[\s\S]*\] Antipasti$");
            return t;
        }

        static void Dati(Telefono t, string nome)
        {
            t.Tocca("^ORDINE$");
            t.Tocca("completa ordine");
            t.Attendi("DATI GENERALI");
            // The last argument chooses which '____' field receives the text: 0 is the name, and
            // J22 fills fields 1 to 4 the same way.
            t.Scrivi(nome, "____", 0);
        }

        static void Invia(Telefono t, params string[] tocchi)
        {
            // Waiting for 19:30 ensures the time choices are drawn; each time is tapped with an
            // optional '* ' prefix, so the tap matches whether or not that choice is marked, and
            // with no times given nothing is tapped.
            t.Tocca("^conferma$");
            t.Attendi("19:30");
            foreach (var tocco in tocchi)
                t.Tocca("^(\\* )?" + tocco + "$");
            t.Tocca("invia alla cassa");
        }

        /// <summary>
        /// Reads a collection from the engine's LiteDB, which Engine.Instance shares across tests.
        /// </summary>
        static LiteDB.ILiteCollection<T> Db<T>() => Engine.Instance.LiteDb.GetCollection<T>();

        [Fact]
        public void J21_ListaAsporto_NumeroECliente_NuovoAsporto()
        {
            using (var t = new Telefono())
            {
                foreach (var nome in new[] { "Luca Neri", "Sara Blu" })
                    t.Invia("/api/v3/asporto/ordina", new VenditaAperta
                    {
                        Tipo = TipoServizio.Asporto,
                        Cliente = new Anagrafica { Denominazione = nome },
                        Righe = new List<RigaVendita> { new RigaVendita { IdProdotto = "301", Nome = "Pizza Margherita", Quantita = 1, Prezzo = 7, Uscita = 1 } }
                    });
                var s = Lista(t).Attendi("Sara Blu");
                // Both API orders appear numbered 1 and 2 in sending order, each with its client
                // name.
                Assert.Matches(@"ASPORTO \n1\nCLIENTE \nLuca Neri\nASPORTO \n2\nCLIENTE \nSara Blu\n", s);
                t.Tocca("nuovo asporto");
                // Unlike Nuovo, which waits for Antipasti, this new take-away's menu is expected
                // to show Pizze after two orders containing product 301.
                t.Attendi(@"NUOVO ASPORTO[\s\S]*\] Pizze$");
            }
        }

        [Fact]
        public void J22_Asporto_MenuRicercaEditorDatiOrario_InviatoEInLista()
        {
            using (var t = Nuovo())
            {
                t.Tocca("^Pizze$");
                t.Tocca("^Pizza Margherita$");
                t.Attendi("SELEZIONA IMPASTO");
                // The dough choice for a take-away must not show the already-at-table note.
                Assert.DoesNotContain("GIA' AL TAVOLO", t.Testo);
                t.Tocca("Impasto integrale");
                t.Tocca("^Basilico");
                t.Tocca("^Ben cotta$");
                t.Tocca("aggiungi nota");
                t.Rispondi("senza sale");
                t.Tocca("^conferma$");
                t.Scrivi("birra", "Ricerca");
                t.Attendi("Birra alla spina");
                // The second argument picks which matching '+' to tap: the first search result
                // here, and the second Preferiti item below.
                t.Tocca(@"^\+$", 0);
                t.Tocca("^Preferiti$");
                t.Attendi("Spaghetti alla carbonara");
                t.Tocca(@"^\+$", 1);
                t.Tocca("^ORDINE$");
                var s = t.Attendi("Bruschetta");
                // All three lines land in the first course with no second one; the pizza line
                // carries its note, dough, topping and cooking in that order.
                Assert.Matches(@"1a USCITA\n1\n\[\d+\] Pizza Margherita\n.*\nNOTA\nsenza sale\nIMPASTO Impasto integrale\n- Basilico\nCottura\nBen cotta\n1\n\[\d+\] Birra alla spina\n.*\n1\n\[\d+\] Bruschetta", s);
                Assert.DoesNotContain("2a USCITA", s);

                t.Tocca("Pizza Margherita");
                t.Tocca(@"^\+$");
                t.Tocca("^conferma$");
                s = t.Attendi(@"\n2\n\[\d+\] Pizza Margherita");
                // Adding one more to the existing pizza raises it to quantity 2 on the same line;
                // a single name match proves no second line was made.
                Assert.Single(System.Text.RegularExpressions.Regex.Matches(s, "Pizza Margherita"));

                Dati(t, "Anna Verdi");
                t.Scrivi("333123", "____", 1);
                t.Scrivi("Via Roma 1", "____", 2);
                t.Scrivi("poco sale", "____", 3);
                t.Scrivi("citofono B", "____", 4);
                Invia(t, "20:00");
                t.Attendi(@"\] 4B \|");

                // The server holds exactly one take-away with every typed field, the 20:00 time,
                // three lines all in course 1 and the pizza at 2, and LiteDB keeps no lines for
                // that sale.
                var v = Assert.Single(t.Cassa.Asporti);
                Assert.Equal(("Anna Verdi", "333123", "Via Roma 1"), (v.Cliente.Denominazione, v.Cliente.Recapito1, v.Cliente.Indirizzo));
                Assert.Equal(("20:00", "poco sale", "citofono B"), (v.IdOrario, v.NotaCucina, v.NotaFattorino));
                Assert.Equal(new[] { "Birra alla spina", "Bruschetta al pomodoro", "Pizza Margherita" }, v.Righe.Select(x => x.Nome).OrderBy(x => x));
                Assert.All(v.Righe, x => Assert.Equal(1, x.Uscita));
                Assert.Equal(2, v.Righe.Single(x => x.IdProdotto == "301").Quantita);
                Assert.Equal(0, Db<RigaVendita>().Count(x => x.IdVendita == v.Id));

                Lista(t).Attendi("ASPORTO \n1\nCLIENTE \nAnna Verdi");
                t.Tocca("nuovo asporto");
                t.Tocca("^ORDINE$");
                // A further new take-away starts empty, with no course header.
                Assert.DoesNotContain("1a USCITA", t.Attendi("completa ordine"));
            }
        }

        [Fact]
        public void Adesso_NessunOrario_ErroreTieneIDati()
        {
            using (var t = Nuovo())
            {
                Dati(t, "Piero");
                Invia(t);
                // An empty order is refused; after going back twice, the NOME field still showing
                // Piero proves the data typed earlier survived.
                t.Attendi("---- .*LA COMANDA E' VUOTA");
                t.Rispondi("OK");
                t.Tocca("BackButton");
                t.Tocca("BackButton");
                t.Tocca("^MENU$");
                t.Tocca("^Preferiti$");
                t.Tocca(@"^\+$", 0);
                t.Tocca("^ORDINE$");
                t.Tocca("completa ordine");
                t.Attendi(@"NOME\n\[\d+\] ____ Piero");
                // Tapping 19:30 and then 'adesso' sends the order with no time, so IdOrario
                // arrives null.
                Invia(t, "19:30", "adesso");
                t.Attendi(@"\] 4B \|");
                var v = Assert.Single(t.Cassa.Asporti);
                Assert.Equal("Piero", v.Cliente.Denominazione);
                Assert.Null(v.IdOrario);
            }
        }

        [Fact]
        public void Asporto_RigheSeparateDallaBozzaDelTavolo_CestinoTogliePropria()
        {
            using (var t = new Telefono())
            {
                t.Configura();
                t.Accedi();
                t.Tocca("^1 \\|");
                t.Tocca("^Preferiti$");
                t.Attendi("Spaghetti alla carbonara");
                // The fourth '+' adds Spaghetti alla carbonara to table 1's draft, whose Id is
                // kept from PresaComanda before leaving.
                t.Tocca(@"^\+$", 3);
                t.Tocca("BackButton");
                var bozza = PresaComanda.Instance.Id;

                Nuovo(t);
                t.Tocca("^Pizze$");
                t.Tocca("^Pizza Margherita$");
                t.Tocca("^conferma$");
                t.Tocca("^Preferiti$");
                t.Attendi("Spaghetti alla carbonara");
                t.Tocca(@"^\+$", 0);
                t.Tocca("^ORDINE$");
                t.Attendi("Birra alla spina");
                // The second delete icon is the beer's, after the pizza; ANNULLA keeps it,
                // CONFERMA removes it, and the anchored lookahead waits until no 'Birra' is left.
                t.Tocca("delete.png", 1);
                t.Rispondi("ANNULLA");
                t.Attendi("Birra alla spina");
                t.Tocca("delete.png", 1);
                t.Rispondi("CONFERMA");
                t.Attendi(@"\A(?![\s\S]*Birra)");
                // Deleting inside the take-away leaves table 1's draft in LiteDB holding only its
                // own carbonara line.
                Assert.Equal(new[] { "Spaghetti alla carbonara" }, Db<RigaVendita>().Find(x => x.IdVendita == bozza).Select(x => x.Nome));

                Dati(t, "Anna");
                Invia(t);
                t.Attendi(@"\] 4B \|");
                // The sent take-away carries only the pizza, so neither the deleted beer nor the
                // table's draft lines crossed over.
                Assert.Equal("Pizza Margherita", Assert.Single(Assert.Single(t.Cassa.Asporti).Righe).Nome);

                t.Tocca("^1 \\|");
                t.Attendi("VUOI RECUPERARLA");
                t.Rispondi("RECUPERA COMANDA");
                t.Tocca("^ORDINE$");
                var s = t.Attendi("Spaghetti alla carbonara");
                // Recovering table 1's draft shows its carbonara but not the take-away's pizza.
                Assert.DoesNotContain("Pizza Margherita", s);
            }
        }
    }
}
