/*
 * Drives the app through Telefono with no server running. Settings are typed in and saved twice,
 * and must come back after a restart while leaving one saved record. The PIN keypad must add and
 * delete digits, and logging in with no settings must report that they are missing.
 */
using System;
using System.IO;
using Xunit;

namespace pririto.Tests
{
    /// <summary>
    /// Step 4: the app starts on the device stand-in; J1 the settings.
    /// </summary>
    public class AvvioTests
    {
        [Fact]
        public void J1_Impostazioni_SalvateERiletteAlRiavvio()
        {
            using (var t = new Telefono(server: false))
            {
                t.Attendi("INSERISCI IL PIN DI ACCESSO");
                t.Tocca("IMPOSTAZIONI");
                t.Scrivi("127.0.0.1", "____", 0);
                t.Scrivi("8123", "____", 1);
                t.Tocca("conferma");
                t.Attendi("INSERISCI IL PIN");
                t.Tocca("IMPOSTAZIONI");
                t.Scrivi("8124", "____", 1);
                t.Tocca("conferma");

                t.Avvia();
                t.Tocca("IMPOSTAZIONI");
                var schermo = t.Attendi("127.0.0.1");
                Assert.Contains("8124", schermo);
                // Saving a second time must update the one configuration record, not add another.
                Assert.Equal(1, Zennebex.Servizio.Infrastructure.Engine.Instance.LiteDb.GetCollection<Zennebex.Servizio.Infrastructure.ConfigurazioneClient>().Count());
            }
        }

        [Fact]
        public void Tastierino_CifreECancella()
        {
            using (var t = new Telefono(server: false))
            {
                t.Tocca("^1$");
                t.Tocca("^2$");
                t.Tocca("^3$");
                // Each digit shows as one asterisk, so three presses give three. After CANC two
                // are left, and the $ checks that nothing follows them.
                t.Attendi(@"____ \*\*\*");
                t.Tocca("CANC");
                t.Attendi(@"____ \*\*$");
            }
        }

        [Fact]
        public void Accedi_SenzaConfigurazione_ConfigurazioneMancante()
        {
            using (var t = new Telefono(server: false))
            {
                t.Accedi();
                t.Attendi("CONFIGURAZIONE MANCANTE");
            }
        }
    }
}
