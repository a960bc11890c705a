/*
 * Covers logging in and the phone and tablet homes against the server reached through Telefono.
 * Orders, pre-bills and arrivals are posted to the server with Invia or published straight on
 * Engine.Instance.Bus. The tests then wait for the table grid to show the matching covers, times
 * and colour codes. Esegui("sleep") stops the polling so that only published messages change the
 * grid. Raccoglitore subscribes to the bus to check the messages sent for each table state.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;
using Zennebex.Cassa.Contracts;
using Zennebex.Cassa.Domain;
using Zennebex.Servizio.Infrastructure;

namespace pririto.Tests
{
    /// <summary>
    /// Issue 7: J2 log in, J3 the phone home, J3t the tablet home, live updates.
    /// </summary>
    public class HomeTests
    {
        /// <summary>
        /// Builds a table sale with a cover line of the given quantity and one Margherita, both in
        /// course 1, so the home can show the cover count.
        /// </summary>
        static VenditaAperta Ordine(string tavolo, int coperti)
        {
            var v = new VenditaAperta { Id = IdGenerator.NewId(), IdTavolo = tavolo, IdOperatore = 1, Tipo = TipoServizio.Tavolo };
            v.Righe.Add(new RigaVendita { Id = IdGenerator.NewId(), IdProdotto = "100", Nome = "Coperto", Prezzo = 2.5m, Quantita = coperti, Uscita = 1, UsaComeCoperto = true });
            v.Righe.Add(new RigaVendita { Id = IdGenerator.NewId(), IdProdotto = "301", Nome = "Margherita", Prezzo = 7, Quantita = 1, Uscita = 1 });
            return v;
        }

        /// <summary>
        /// Matches an error shown with the ---- prefix whose text says the connection was refused,
        /// in English or Italian.
        /// </summary>
        const string Spento = "---- .*(refused|rifiutat)";

        [Fact]
        public void J2_Accesso_PinErratoPoiGiusto_SincronizzaIlCatalogo()
        {
            using (var t = new Telefono())
            {
                t.Configura();
                // A wrong PIN shows the error. The four CANC taps clear the typed digits before
                // the right PIN is tried.
                t.Accedi("9999");
                t.Attendi("---- PIN NON VALIDO");
                t.Rispondi("OK");
                for (int i = 0; i < 4; i++)
                    t.Tocca("CANC");
                t.Accedi("1234");
                t.Attendi("Mario Rossi");
                t.Tocca("MENU");
                t.Tocca("ESCI");
                t.Tocca("IMPOSTAZIONI");
                // After logging in, the settings must show non-zero product and category counts,
                // so the catalogue was fetched.
                t.Attendi("PRODOTTI [1-9]");
                t.Attendi("CATEGORIE [1-9]");

                // Started again, the app uses the saved settings.
                t.Avvia();
                t.Accedi("5678");
                t.Attendi("Giulia Bianchi");
            }
        }

        [Fact]
        public void J2_Accesso_ServerSpento_MostraLErrore()
        {
            using (var t = new Telefono(server: false))
            {
                t.Configura(porta: 1);
                // With no server, logging in shows the refused error and the PIN page comes back.
                t.Accedi();
                t.Attendi(Spento);
                t.Rispondi("OK");
                t.Attendi("INSERISCI IL PIN");
            }
        }

        [Fact]
        public void J3_Home_SaleTavoliEAggiornamentiDalServer()
        {
            using (var t = new Telefono())
            {
                t.Configura();
                t.Accedi();
                // Table 4B shows with the colour code that freed tables get later on. Choosing
                // Terrazza swaps the room, so 12 appears and 4B goes.
                t.Attendi(@"\] 4B \| \{#FF26A69A\}");
                t.Tocca("Terrazza");
                t.Attendi(@"\] 12 \|");
                Assert.DoesNotContain("] 4B", t.Testo);

                // An order sent to the server by another device reaches the home.
                t.Invia("/api/v2/tavoli/ordina", Ordine("11", 3));
                // An order from elsewhere makes table 11 show 3 covers, a time and a new colour
                // code. The pre-bill after the pause changes the code again.
                t.Attendi(@"\] 11 \| 3 coperti \| \d\d:\d\d \| \{#FFD32F2F\}");

                // After a pause the polling goes on.
                t.Esegui("sleep");
                t.Esegui("resume");
                t.Invia("/api/v2/tavoli/preconto", new { IdTavolo = "11" });
                t.Attendi(@"\] 11 \| 3 coperti \| \d\d:\d\d \| \{#FF4FC3F7\}");

                t.Tocca("MENU");
                t.Tocca("AGGIORNA");
                // AGGIORNA reloads the grid and must keep the pre-bill colour.
                t.Attendi(@"\] 11 \| 3 coperti .*\{#FF4FC3F7\}");
                t.Tocca("ESCI");
                t.Attendi("INSERISCI IL PIN");
            }
        }

        [Fact]
        public void J3t_Tablet_TavoliArriviImpostazioni()
        {
            using (var t = new Telefono(tablet: true))
            {
                t.Configura();
                t.Accedi();
                // The tablet home is recognised by its page name in the screen text.
                t.Attendi(@"HomePage_Tablet[\s\S]*\] 4B \|");
                // An arrival posted to the server shows on the grid with its covers, and under
                // ARRIVI with a time and 5 P.
                t.Invia("/api/v2/arrivi/registra", new { IdTavolo = "2", Coperti = 5 });
                t.Attendi(@"\] 2 \| 5 coperti");
                t.Tocca("ARRIVI");
                t.Attendi(@"\] 2 \| \d\d:\d\d \| 5 P");
                t.Tocca("TAVOLI");
                t.Tocca("aggiorna");
                t.Attendi(@"\] 2 \| 5 coperti");
                t.Tocca("IMPOSTAZIONI");
                t.Attendi("INDIRIZZO SERVER");
            }
        }

        [Fact]
        public void J3t_Tablet_TavoloLibero_ComandaDelTavoloRecuperata()
        {
            using (var t = new Telefono(tablet: true))
            {
                t.Configura();
                t.Accedi();
                t.Tocca(@"^2 \|");
                t.Attendi(@"TAVOLO 2\n");
                t.Tocca("Pizze");
                // A line added on a free table creates a draft, so reopening the table asks to
                // recover it.
                t.Tocca(@"^\+$");
                t.Tocca("BackButton");
                t.Tocca(@"^2 \|");
                t.Attendi("---- HAI UNA COMANDA[\\s\\S]*RECUPERA COMANDA");
                t.Rispondi("RECUPERA COMANDA");
                t.Attendi(@"TAVOLO 2\n[\s\S]*Bevande");
                Thread.Sleep(500);
                // After recovery the menu must be loaded once, so a single Antipasti, and only one
                // line is saved for the draft.
                Assert.Single(Regex.Matches(t.Testo, "Antipasti"));
                var db = Engine.Instance.LiteDb;
                var bozza = db.GetCollection<VenditaAperta>().FindOne(x => x.IdTavolo == "2");
                Assert.Single(db.GetCollection<RigaVendita>().Find(x => x.IdVendita == bozza.Id));
            }
        }

        /// <summary>
        /// The homes' bus handlers, with the polling stopped: freed (several at once), occupied,
        /// merged, arrived tables.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Home_GestoriDeiMessaggi(bool tablet)
        {
            using (var t = new Telefono(tablet))
            {
                t.Configura();
                t.Accedi();
                t.Attendi(@"\] 4B \|");
                t.Esegui("sleep");
                // With the polling stopped and a pause, the messages published next are what the
                // waits below check.
                Thread.Sleep(2500);
                var bus = Engine.Instance.Bus;
                bus.PublishAsync(new TavoloOccupatoMessage { Id = "1", Coperti = 4, IdOrario = "20:00", IdVendita = "v" });
                bus.PublishAsync(new TavoloOccupatoMessage { Id = "2", Coperti = 2, IdOrario = "20:10", IdVendita = "w" });
                bus.PublishAsync(new TavoloArrivatoMessage { Id = "3", Coperti = 6, IdOrario = "20:30" });
                bus.PublishAsync(new TavoloUnitoMessage { IdFiglio = "4", IdPadre = "3" });
                t.Attendi(@"\] 1 \| 4 coperti \| 20:00 \| \{#FFD32F2F\}");
                t.Attendi(@"\] 3 \| 6 coperti \| 20:30");
                // Table 4, merged into 3, shows its parent's number and a merged colour code.
                t.Attendi(@"\] 4 \| unito al 3 \| \{#FF000080\}");
                // A merged table no longer shows its covers.
                bus.PublishAsync(new TavoloUnitoMessage { IdFiglio = "1", IdPadre = "2" });
                t.Attendi(@"\] 1 \| unito al 2 \| \{#FF000080\}");
                // One message frees several tables; 1 and 2 both take the free colour code, in
                // grid order.
                bus.PublishAsync(new TavoloLiberatoMessage { Ids = new[] { "1", "2" } });
                t.Attendi(@"\] 1 \| \{#FF26A69A\}\n.*\] 2 \| \{#FF26A69A\}");
                // A table moved to another room.
                bus.PublishAsync(new TavoloSpostatoMessage { IdTavoloPartenza = "3", IdTavoloDestinazione = "12", Coperti = 6 });
                t.Attendi(@"\] 3 \| \{#FF26A69A\}");
                t.Tocca("Terrazza");
                t.Attendi(@"\] 12 \| 6 coperti");
            }
        }

        /// <summary>
        /// The server goes off after the login: the pre-bill and the reprint tell so, and the
        /// refresh empties the tables.
        /// </summary>
        [Fact]
        public void Home_ServerSpentoDopoLAccesso_ErroriEGrigliaVuota()
        {
            using (var t = new Telefono())
            {
                // The order for table 1 is sent before logging in, so its page offers Funzioni
                // Extra. Only then is the server stopped.
                t.Invia("/api/v2/tavoli/ordina", Ordine("1", 2));
                t.Configura();
                t.Accedi();
                t.Tocca(@"^1 \|");
                t.Attendi("Funzioni Extra");
                t.SpegniServer();
                t.Tocca("Funzioni Extra");
                t.Tocca("Chiedi preconto");
                t.Attendi(Spento);
                t.Rispondi("OK");
                t.Tocca("Funzioni Extra");
                t.Tocca("Ristampa");
                t.Tocca("invia la stampa");
                t.Attendi(Spento);
                t.Rispondi("OK");
                // Back twice to the home. Refreshing with the server off must leave no 4B anywhere
                // in the text, so the grid is emptied.
                t.Esegui("back");
                t.Esegui("back");
                t.Tocca("MENU");
                t.Tocca("AGGIORNA");
                t.Attendi(@"\A(?![\s\S]*\] 4B)");
            }
        }

        /// <summary>
        /// Collects every message handed to it by the bus. The lock on the list is shared with the
        /// test, which reads the list under the same lock.
        /// </summary>
        class Raccoglitore
        {
            public List<object> Messaggi = new List<object>();
            public void Handle(object m) { lock (Messaggi) Messaggi.Add(m); }
        }

        [Fact]
        public void Scheduler_StatiDeiTavoliInMessaggi()
        {
            using (var t = new Telefono())
            {
                // Server state before logging in: table 1 occupied, 2 at pre-bill, 3 with an
                // arrival, the rest free.
                t.Invia("/api/v2/tavoli/ordina", Ordine("1", 2));
                t.Invia("/api/v2/tavoli/ordina", Ordine("2", 3));
                t.Invia("/api/v2/tavoli/preconto", new { IdTavolo = "2" });
                t.Invia("/api/v2/arrivi/registra", new { IdTavolo = "3", Coperti = 4 });
                t.Configura();
                t.Accedi();
                var r = new Raccoglitore();
                Engine.Instance.Bus.Subscribe(r);
                t.Attendi(@"\] 4B \|");
                // The pause gives the polling time to publish. Each state must map to its message
                // type with the right covers, and 4B but not occupied table 1 must be among the
                // freed ids.
                Thread.Sleep(2500);
                lock (r.Messaggi)
                {
                    Assert.Contains(r.Messaggi.OfType<TavoloOccupatoMessage>(), m => m.Id == "1" && m.Coperti == 2);
                    Assert.Contains(r.Messaggi.OfType<TavoloPrecontoMessage>(), m => m.Id == "2" && m.Coperti == 3);
                    Assert.Contains(r.Messaggi.OfType<TavoloArrivatoMessage>(), m => m.Id == "3" && m.Coperti == 4);
                    var liberi = r.Messaggi.OfType<TavoloLiberatoMessage>().SelectMany(m => m.Ids).ToList();
                    Assert.Contains("4B", liberi);
                    Assert.DoesNotContain("1", liberi);
                }
            }
        }
    }
}
