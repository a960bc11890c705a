/*
 * Drives a Telefono through taps, typed answers and waits on its rendered text, and checks both
 * that text, with regular expressions, and the server's tables afterwards. Tables are seeded
 * through the server API or by changing the cassa's table objects directly, before Configura in
 * every test except J5, which sends a sale midway. Each test builds its own Telefono in a using
 * block and runs Configura and Accedi before tapping the home page. The helpers Tavolo, DueArrivi
 * and Scegli and the pattern Ordinati are shared by the phone and tablet tests.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;
using Zennebex.Cassa.Domain;
using Zennebex.Servizio.Infrastructure;

namespace pririto.Tests
{
    /// <summary>
    /// Issue 8: J4 tap a table, J5 arrival with covers, J6 delete an arrival, J7 the arrivals list
    /// (phone and the tablet's ARRIVI view).
    /// </summary>
    public class ArriviTests
    {
        /// <summary>
        /// First throws when no table has that Id, so a mistyped id fails the test at once rather
        /// than giving null.
        /// </summary>
        static ServizioTavolo Tavolo(Telefono t, string id) => t.Cassa.Dati.Tavoli.First(x => x.Id == id);

        /// <summary>
        /// Arrivals seeded on the server at given times: 10 at 19:45 (incomplete), 1 at 20:30.
        /// </summary>
        static void DueArrivi(Telefono t)
        {
            // Seeded in the reverse of the expected display order, so a list showing table 10
            // before table 1 proves it sorts by time, neither by insertion nor by table number.
            Tavolo(t, "1").Accomoda(4, "20:30");
            Tavolo(t, "10").Accomoda(2, "19:45");
            // Set after Accomoda; this flag is what Ordinati expects to see as the ' (*) ' mark
            // after table 10's covers.
            Tavolo(t, "10").Incompleto = true;
        }

        /// <summary>
        /// Answers the dialog once it shows the choice (the answer to a server call comes later).
        /// </summary>
        static void Scegli(Telefono t, string scelta)
        {
            // Anchors a whole line of two spaces, one digit, ') ' and the choice, so it matches
            // only once the numbered options are drawn; Regex.Escape keeps characters such as an
            // apostrophe literal, and only single-digit option numbers match.
            t.Attendi(@"^  \d\) " + Regex.Escape(scelta) + "$");
            t.Rispondi(scelta);
        }

        /// <summary>
        /// Table 10 (19:45, 2 P, incomplete mark) must sit directly above table 1 (20:30, 4 P): the
        /// literal \n between them requires adjacent rows, while '\]' and '[\d+]' accept any
        /// bracketed prefix.
        /// </summary>
        const string Ordinati = @"\] 10 \| 19:45 \| 2 P \|  \(\*\) \n\[\d+\] 1 \| 20:30 \| 4 P\n";

        [Fact]
        public void J4_ConArrivi_TavoloLiberoAzioni_TavoloConVenditaLaApre()
        {
            using (var t = new Telefono())
            {
                // A sale opened on table 2 before the phone starts, so tapping table 2 later opens
                // that sale's view rather than the action dialog.
                t.Invia("/api/v2/tavoli/ordina", new { Id = "v1", Tipo = 1, IdTavolo = "2", IdOperatore = 1,
                    Righe = new[] { new { Id = "r1", IdProdotto = "301", Nome = "Pizza Margherita", Quantita = 1, Prezzo = 7, Uscita = 1 } } });
                t.Configura(arrivi: true);
                t.Accedi();
                t.Tocca(@"^1 \|");
                var schermo = t.Attendi("---- SCEGLI AZIONE");
                Assert.Matches(@"1\) OCCUPA IL TAVOLO\s+2\) PRENDI LA COMANDA\s+3\) ELIMINA ARRIVO\s+4\) ANNULLA", schermo);
                // Cancelling must leave the home page in place with nothing opened.
                t.Rispondi("ANNULLA");
                Assert.Contains("==== HomePage", t.Testo);

                t.Tocca(@"^1 \|");
                Scegli(t, "PRENDI LA COMANDA");
                t.Attendi(@"RegistraVenditaTavoloPage[\s\S]*TAVOLO 1\n");
                t.Tocca("BackButton");

                t.Tocca(@"^2 \|");
                t.Attendi(@"VisualizzaVenditaTavoloPage[\s\S]*Pizza Margherita");
            }
        }

        [Fact]
        public void J4_SenzaArrivi_ApreLaComanda()
        {
            using (var t = new Telefono())
            {
                // Without arrivals a free table opens the order page directly; the assertion on
                // the returned screen proves no action dialog came first.
                t.Configura();
                t.Accedi();
                t.Tocca(@"^3 \|");
                var schermo = t.Attendi(@"RegistraVenditaTavoloPage[\s\S]*TAVOLO 3\n");
                Assert.DoesNotContain("SCEGLI AZIONE", schermo);
            }
        }

        [Fact]
        public void J5_OccupaTavolo_CopertiIncompleto_ErroriDelServer()
        {
            using (var t = new Telefono())
            {
                t.Configura(arrivi: true);
                t.Accedi();
                t.Tocca(@"^1 \|");
                Scegli(t, "OCCUPA IL TAVOLO");
                // Confirming with no covers raises the covers prompt; then 1, 2, CANC, 3 yields
                // 13, since CANC drops the last digit (12 becomes 1) before 3 is appended.
                t.Tocca("^OK$");
                t.Attendi("---- INSERIRE IL NUMERO DI COPERTI");
                t.Rispondi("OK");
                t.Tocca("^1$");
                t.Tocca("^2$");
                t.Tocca("CANC");
                t.Tocca("^3$");
                t.Tocca("IL TAVOLO NON E' COMPLETO");
                t.Attendi(@"COMPLETO \| \(SI\)");
                t.Tocca("^OK$");
                // The home row shows 13 covers and a two-digit time, and the server's table must
                // agree as (Arrivato, 13, true).
                t.Attendi(@"HomePage[\s\S]*\] 1 \| 13 coperti \| \d\d:\d\d \|");
                var tavolo = Tavolo(t, "1");
                Assert.Equal((StatoTavolo.Arrivato, 13, true), (tavolo.Stato, tavolo.Coperti, tavolo.Incompleto));

                // Another device opens a sale on the table meanwhile: the server's refusal is shown
                // and the page stays.
                t.Tocca(@"^2 \|");
                Scegli(t, "OCCUPA IL TAVOLO");
                t.Tocca("^2$");
                // Sent after the covers are typed but before OK, so the refusal comes from the
                // server when the occupation is confirmed.
                t.Invia("/api/v2/tavoli/ordina", new { Id = "v1", Tipo = 1, IdTavolo = "2", IdOperatore = 1,
                    Righe = new[] { new { Id = "r1", IdProdotto = "301", Quantita = 1, Uscita = 1 } } });
                t.Tocca("^OK$");
                t.Attendi("---- IL TAVOLO 2 E' GIA' OCCUPATO");
                t.Rispondi("OK");
                t.Attendi("==== OccupaTavoloPage");
            }
        }

        [Fact]
        public void J6_EliminaArrivo_LiberaIlTavolo()
        {
            using (var t = new Telefono())
            {
                // Registered through the server API before Configura, so the first home page must
                // already show table 2 with 2 covers.
                t.Invia("/api/v2/arrivi/registra", new { IdTavolo = "2", Coperti = 2 });
                t.Configura(arrivi: true);
                t.Accedi();
                t.Attendi(@"\] 2 \| 2 coperti \| \d\d:\d\d \|");
                t.Tocca(@"^2 \|");
                Scegli(t, "ELIMINA ARRIVO");
                // The row returns to the same colour marker J7 checks for a freed table.
                t.Attendi(@"\] 2 \| \{#FF26A69A\}");
                Assert.Equal(StatoTavolo.Libero, Tavolo(t, "2").Stato);
            }
        }

        [Fact]
        public void J7_ListaArrivi_OrdinataChiudiLiberaPrendiComanda()
        {
            using (var t = new Telefono())
            {
                DueArrivi(t);
                t.Configura(arrivi: true);
                t.Accedi();
                // On the phone the list is opened from MENU the first time; after CHIUDI the later
                // openings tap ARRIVI directly.
                t.Tocca("MENU");
                t.Tocca("ARRIVI");
                Assert.Matches(Ordinati, t.Attendi("LISTA ARRIVI"));
                t.Tocca("CHIUDI");
                t.Attendi("==== HomePage");

                t.Tocca("ARRIVI");
                t.Tocca(@"^1 \|");
                Scegli(t, "LIBERA IL TAVOLO");
                t.Attendi(@"HomePage[\s\S]*\] 1 \| \{#FF26A69A\}");
                Assert.Equal(StatoTavolo.Libero, Tavolo(t, "1").Stato);

                t.Tocca("ARRIVI");
                t.Tocca(@"^10 \|");
                // Table 10 was seeded incomplete, yet taking its order from the list still opens
                // its order page.
                Scegli(t, "PRENDI LA COMANDA");
                t.Attendi(@"RegistraVenditaTavoloPage[\s\S]*TAVOLO 10\n");
            }
        }

        /// <summary>
        /// The tablet's ARRIVI view: the order taken from it is that table's, and recovered with
        /// the menu shown once.
        /// </summary>
        [Fact]
        public void J7t_Tablet_ArriviPrendiRecuperaLibera()
        {
            using (var t = new Telefono(tablet: true))
            {
                DueArrivi(t);
                // Called without arrivi: true, yet the tablet still reaches its ARRIVI view.
                t.Configura();
                t.Accedi();
                t.Tocca("ARRIVI");
                Assert.Matches(Ordinati, t.Attendi(@"20:30"));
                t.Tocca(@"^10 \|");
                Scegli(t, "PRENDI LA COMANDA");
                t.Attendi(@"TAVOLO 10\n");
                // One product added and then left with BackButton, which leaves a draft order for
                // table 10.
                t.Tocca("Pizze");
                t.Tocca(@"^\+$");
                t.Tocca("BackButton");

                t.Tocca(@"^10 \|");
                Scegli(t, "PRENDI LA COMANDA");
                Scegli(t, "RECUPERA COMANDA");
                // The wait for Bevande plus the half-second pause give a duplicated menu time to
                // be drawn before Antipasti is counted; a single match shows the recovered order
                // built the menu once.
                t.Attendi(@"TAVOLO 10\n[\s\S]*Bevande");
                Thread.Sleep(500);
                Assert.Single(Regex.Matches(t.Testo, "Antipasti"));
                var db = Engine.Instance.LiteDb;
                var bozza = db.GetCollection<VenditaAperta>().FindOne(x => x.IdTavolo == "10");
                // The local LiteDB draft for table 10 must still hold exactly the one line added
                // earlier, so recovery neither lost nor doubled it.
                Assert.Single(db.GetCollection<RigaVendita>().Find(x => x.IdVendita == bozza.Id));
                t.Tocca("BackButton");

                t.Tocca(@"^1 \|");
                Scegli(t, "LIBERA IL TAVOLO");
                // Anchored at the start with a negative lookahead: it matches only when no 20:30
                // remains anywhere in the text while table 10's 19:45 row is still listed.
                t.Attendi(@"\A(?![\s\S]*20:30)[\s\S]*\] 10 \| 19:45");
                Assert.Equal(StatoTavolo.Libero, Tavolo(t, "1").Stato);
                // The tablet's section is kept app-wide (StateManager): the next tests start on TAVOLI.
                t.Tocca("TAVOLI");
            }
        }
    }
}
