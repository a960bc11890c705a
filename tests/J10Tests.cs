/*
 * Drives the app through its open-sale screen against a sale seeded directly on the server, then
 * checks both the screen text and the server's own objects. Apri builds the sale, hands it to the
 * server, configures the app, logs in and opens table 1. It returns the server's record of that
 * sale, which the tests read, and sometimes edit in place, to see what the app's actions changed.
 * Screen checks are regular expressions over the screen text, where tappable lines carry a
 * bracketed number and sent lines show a time as hh:mm. Funzione reaches an action through the
 * Funzioni Extra menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Zennebex.Cassa.Domain;

namespace pririto.Tests
{
    /// <summary>
    /// Issue 10: the open sale and its functions (J11-J20), on a sale seeded on the server as a
    /// sent order leaves it (covers 2x2.50, a pizza with dough, -/+ ingredients, option and note at
    /// 9.50, two glasses at table in course 1, a carbonara held in course 2: 34.50).
    /// </summary>
    public class J10Tests
    {
        /// <summary>
        /// Seeded totals: covers 2 x 2.50 = 5.00, pizza 7 + dough 1.50 + mushrooms 1 = 9.50 (the
        /// removed basil costs nothing), wine 2 x 4.50 = 9.00 and carbonara 11, which sum to 34.50.
        /// PIN 1234 is the default, and OperatoreNonAdmin passes another.
        /// </summary>
        private static VenditaAperta Apri(Telefono t, string pin = "1234")
        {
            var v = new VenditaAperta
            {
                Id = IdGenerator.NewId(), Tipo = TipoServizio.Tavolo, IdTavolo = "1", IdOperatore = 1,
                Righe = new List<RigaVendita>
                {
                    new RigaVendita { IdProdotto = "100", Nome = "Coperto", Quantita = 2, Prezzo = 2.5m, UsaComeCoperto = true, Uscita = 1 },
                    new RigaVendita { IdProdotto = "301", Nome = "Pizza Margherita", Quantita = 1, Prezzo = 7m, Uscita = 1, Nota = "senza sale",
                        Impasto = new ImpastoRigaVendita { IdImpasto = "D2", Nome = "Impasto integrale", Prezzo = 1.5m },
                        MenoIngrediente = { new IngredienteRigaVendita { IdIngrediente = "I3", Nome = "Basilico" } },
                        PiuIngrediente = { new IngredienteRigaVendita { IdIngrediente = "I5", Nome = "Funghi", Prezzo = 1m } },
                        Opzione = { new OpzioneRigaVendita { IdOpzione = 1, Opzione = "Cottura", IdValore = 2, Valore = "Ben cotta" } } },
                    new RigaVendita { IdProdotto = "402", Nome = "Vino rosso della casa", Quantita = 2, Prezzo = 4.5m, Bicchiere = true, AlTavolo = true, Uscita = 1 },
                    new RigaVendita { IdProdotto = "201", Nome = "Spaghetti alla carbonara", Quantita = 1, Prezzo = 11m, Uscita = 2 },
                }
            };
            // The sale has to reach the server before the app connects, so that table 1 is already
            // occupied when the home page first loads.
            t.Cassa.Json(() => t.Cassa.OrdinaAlTavolo(v));
            t.Configura();
            t.Accedi(pin);
            ApriTavolo(t);
            // The server's record is returned rather than the local object, so later assertions
            // see what the app's actions changed on the server.
            return t.Cassa.Vendita(v.Id);
        }

        /// <summary>
        /// J4 from the home: table 1 (occupied) shows its sale.
        /// </summary>
        private static string ApriTavolo(Telefono t)
        {
            t.Attendi("==== HomePage");
            // Matches the numbered home row that starts with table 1; the wait then returns the
            // sale page's text.
            t.Tocca(@"^1 \|");
            return t.Attendi("Funzioni Extra");
        }

        private static void Funzione(Telefono t, string nome)
        {
            t.Tocca("Funzioni Extra");
            t.Tocca(nome);
        }

        [Fact]
        public void J11_VenditaAperta_RighePerUscitaETotali()
        {
            using (var t = new Telefono())
            {
                Apri(t);
                var s = t.Testo;
                // Course 1 lines carry a send time while the held carbonara in course 2 does not,
                // and each course heading is followed by its own Prepara adesso entry.
                Assert.Matches(@"\n1\n2\n1a USCITA\n\[\d+\] Prepara adesso\n\[\d+\] 2 \| Coperto \| \[\d\d:\d\d\]\n", s);
                Assert.Matches(@"\] 1 \| Pizza Margherita \| \[\d\d:\d\d\] \| NOTA \| senza sale \| IMPASTO Impasto integrale \| - Basilico \| \+ Funghi \| Cottura \| Ben cotta\n", s);
                Assert.Matches(@"\] 2 \| Vino rosso della casa \| \[\d\d:\d\d\] \| \(CALICE\) \| GIA' AL TAVOLO\n2a USCITA\n\[\d+\] Prepara adesso\n\[\d+\] 1 \| Spaghetti alla carbonara\n", s);
                Assert.Contains("SUBTOTALE 34.50 EUR\nSCONTO 0.00 EUR\nTOTALE 34.50 EUR", s);
            }
        }

        [Fact]
        public void J12_J14_AggiungiInAttesaDelSegue_PoiPreparaAdesso()
        {
            using (var t = new Telefono())
            {
                var v = Apri(t);
                // The carbonara waits in course 3, so the bruschetta goes to an earlier course.
                v.Righe.Last().Uscita = 3;
                t.Tocca("Aggiungi Prodotti");
                t.Tocca("Antipasti");
                // The + under Antipasti adds the bruschetta, product 101 in the assertion below.
                t.Tocca(@"^\+$");
                t.Tocca("^ORDINE$");
                // The order screen groups the new item under course 2, ahead of the carbonara that
                // now sits in course 3.
                t.Attendi(@"2a USCITA\n1\n\[\d+\] Bruschetta al pomodoro");
                // Holding the item saves it without a send time, which the assertion below checks
                // as a null DataAlVia.
                t.Tocca("PREPARARE  AL SEGUE USCITA");
                t.Tocca("completa ordine");
                t.Attendi("==== HomePage");
                var riga = v.Righe.Single(x => x.IdProdotto == "101");
                Assert.Equal(new object[] { 2, 1m, null }, new object[] { riga.Uscita, riga.Quantita, riga.DataAlVia });

                ApriTavolo(t);
                t.Attendi(@"1a USCITA\n[\s\S]*\n2a USCITA\n\[\d+\] Prepara adesso\n\[\d+\] 1 \| Bruschetta al pomodoro\n3a USCITA\n\[\d+\] Prepara adesso\n\[\d+\] 1 \| Spaghetti alla carbonara\n");
                // Index 2 picks the third Prepara adesso on screen, the one under course 3. After
                // confirming, every line has a send time, the bruschetta included.
                t.Tocca("Prepara adesso", 2);
                t.Rispondi("CONFERMA");
                t.Attendi("==== HomePage");
                Assert.All(v.Righe, r => Assert.NotNull(r.DataAlVia));
                ApriTavolo(t);
                t.Attendi(@"\] 1 \| Bruschetta al pomodoro \| \[\d\d:\d\d\]\n3a USCITA\n[\s\S]*\] 1 \| Spaghetti alla carbonara \| \[\d\d:\d\d\]\n");
            }
        }

        [Fact]
        public void J13_Ristampa_StampantiSceltePoiTutte()
        {
            using (var t = new Telefono())
            {
                var v = Apri(t);
                Funzione(t, "Ristampa");
                // Both printers start unselected.
                t.Attendi(@"\(NO\) \| Cucina\n\[\d+\] \(NO\) \| Bar");
                t.Tocca("Bar");
                t.Tocca("invia la stampa");
                t.Attendi("==== VisualizzaVenditaTavoloPage");
                // Only the chosen Bar was reprinted, logged as printer 2 together with the sale's
                // id.
                Assert.Equal(new[] { ("2", v.Id) }, t.Cassa.Ristampe);

                Funzione(t, "Ristampa");
                t.Attendi("Cucina");
                // With no printer chosen, the send goes to every printer, here 1 then 2, and the
                // entries are appended after the earlier Bar entry.
                t.Tocca("invia la stampa");
                t.Attendi("==== VisualizzaVenditaTavoloPage");
                Assert.Equal(new[] { ("2", v.Id), ("1", v.Id), ("2", v.Id) }, t.Cassa.Ristampe);
            }
        }

        [Fact]
        public void J18_J15_NominaIlTavolo_PoiPreconto()
        {
            using (var t = new Telefono())
            {
                var v = Apri(t);
                Funzione(t, "Nomina il tavolo");
                t.Rispondi("Sposi");
                t.Attendi("==== HomePage");
                // The name is stored on the server's table record.
                Assert.Equal("Sposi", t.Cassa.Tavolo("1").Nome);

                ApriTavolo(t);
                Funzione(t, "Chiedi preconto");
                // After a pre-bill request, the home row for table 1 shows the cover count, the
                // time and a colour marker.
                t.Attendi(@"\] 1 \| 2 coperti \| \d\d:\d\d \| \{#FF4FC3F7\}");
                Assert.Equal(StatoTavolo.Preconto, t.Cassa.Tavolo("1").Stato);
                Assert.True(v.Preconto);
            }
        }

        /// <summary>
        /// J16 and J20 and the totals they rest on: a text that is no number sends nothing; the new
        /// total is a fixed discount, which stays as lines are deleted and restored.
        /// </summary>
        [Fact]
        public void J16_J20_CambiaTotale_EliminaERipristina_TotaliSeguono()
        {
            using (var t = new Telefono())
            {
                var v = Apri(t);
                Funzione(t, "Cambia totale");
                t.Rispondi("abc");
                // Text that is not a number changes nothing: the discount stays 0.00 and no
                // discount entry is created.
                Assert.Contains("SCONTO 0.00 EUR\nTOTALE 34.50 EUR", t.Attendi("==== VisualizzaVenditaTavoloPage"));
                Assert.Empty(v.ScontoMaggiorazione);

                // A total that the till refuses is told.
                Funzione(t, "Cambia totale");
                t.Rispondi("-5");
                // A negative total is refused with a dialog, which has to be dismissed before the
                // next action.
                t.Attendi("---- TOTALE NON VALIDO");
                t.Rispondi("OK");

                Funzione(t, "Cambia totale");
                t.Rispondi("30");
                // The new total becomes a fixed discount of 34.50 - 30 = 4.50.
                t.Attendi("SUBTOTALE 34.50 EUR\nSCONTO 4.50 EUR\nTOTALE 30.00 EUR");
                Assert.Equal(30m, v.Totale);

                t.Tocca("Pizza Margherita");
                t.Rispondi("ELIMINA");
                t.Rispondi("CONFERMA");
                ApriTavolo(t);
                // Righe[1] is the pizza; deleting it marks the line instead of removing it from
                // the sale.
                Assert.True(v.Righe[1].Eliminata);
                // The deleted pizza's line is shown in red. The subtotal drops by its 9.50 to
                // 25.00, while the 4.50 discount stays fixed, so 25.00 - 4.50 = 20.50.
                t.Attendi(@"Ben cotta \| \{#FFFF0000\}\n[^\n]*\n[\s\S]*SUBTOTALE 25.00 EUR\nSCONTO 4.50 EUR\nTOTALE 20.50 EUR");

                t.Tocca("Pizza Margherita");
                t.Rispondi("RIPRISTINA");
                t.Rispondi("CONFERMA");
                ApriTavolo(t);
                // Restoring the line brings back 34.50 - 4.50 = 30.00, and the red marker is gone.
                var s = t.Attendi("TOTALE 30.00 EUR");
                Assert.DoesNotContain("#FFFF0000", s);
                Assert.False(v.Righe[1].Eliminata);
            }
        }

        [Fact]
        public void J17_J19_AggiungiCoperti_Riordina()
        {
            using (var t = new Telefono())
            {
                var v = Apri(t);
                Funzione(t, "Aggiungi coperti");
                // Tapping the covers product at 0 and then + twice adds two covers to the seeded
                // two, giving 4.
                t.Tocca(@"Coperto \| 0");
                t.Tocca(@"^\+$");
                t.Tocca(@"^\+$");
                t.Tocca("invia alla cassa");
                t.Attendi("==== VisualizzaVenditaTavoloPage");
                Assert.Equal(4, v.Coperti);
                // The line with the highest Linea is the newly added covers line, with quantity 2
                // and still flagged as covers.
                var coperti = v.Righe.MaxBy(x => x.Linea);
                Assert.Equal(new object[] { "100", 2m, true }, new object[] { coperti.IdProdotto, coperti.Quantita, coperti.UsaComeCoperto });

                t.Tocca("Vino rosso");
                // Reordering the wine creates a new line instead of raising the old one; after the
                // glass, + and at-table choices it ends with quantity 2 at the seeded price.
                t.Rispondi("RIORDINA");
                t.Tocca("^CALICE$");
                t.Tocca(@"^\+$");
                t.Tocca("Gia Al Tavolo");
                t.Tocca("invia alla cassa");
                t.Attendi("==== HomePage");
                var riga = v.Righe.MaxBy(x => x.Linea);
                Assert.Equal(new object[] { "402", 2m, true, 4.5m, true }, new object[] { riga.IdProdotto, riga.Quantita, riga.Bicchiere, riga.Prezzo, riga.AlTavolo });
                // The home row now reports 4 covers.
                t.Attendi(@"\] 1 \| 4 coperti");
            }
        }

        /// <summary>
        /// A plain operator is offered neither the new total, the table's name, nor the line's
        /// delete and restore.
        /// </summary>
        [Fact]
        public void OperatoreNonAdmin_AzioniAdminNascoste()
        {
            using (var t = new Telefono())
            {
                // PIN 5678 logs in an operator who lacks the admin actions.
                var v = Apri(t, "5678");
                t.Tocca("Funzioni Extra");
                var s = t.Attendi("==== FunzioniExtraPage");
                // The menu holds exactly these entries, so the new total and the table name are
                // absent.
                Assert.Matches(@"\] Chiedi preconto\n\[\d+\] Ristampa\n\[\d+\] Aggiungi coperti\n\[\d+\] CHIUDI", s);
                Assert.DoesNotContain("Cambia totale", s);
                t.Tocca("CHIUDI");

                // Deletes the wine line directly on the server, because this operator cannot do it
                // from the app, so a deleted line exists to show that no restore action is
                // offered.
                t.Cassa.Json(() => t.Cassa.Elimina(new CassaServer.Richiesta { IdVendita = v.Id, IdRiga = v.Righe[2].Id }, true));
                t.Esegui("back");
                ApriTavolo(t);
                foreach (var riga in new[] { "Pizza Margherita", "Vino rosso" })
                {
                    t.Tocca(riga);
                    s = t.Attendi("AZIONI POSSIBILI");
                    // Both a live line and a deleted line offer only RIORDINA and ANNULLA, with
                    // neither delete nor restore.
                    Assert.Matches(@"AZIONI POSSIBILI\n +1\) RIORDINA\n +2\) ANNULLA", s);
                    t.Rispondi("ANNULLA");
                }
            }
        }
    }
}
