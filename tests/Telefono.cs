/*
 * Runs a till server on a loopback port and the app inside a scripted screen for each test, and
 * drives the app by what that screen shows. Tappable elements appear as lines of the form [n]
 * text. Numero finds n by matching a regex against the text, and Tocca, Scrivi and Rispondi send
 * commands that Esegui follows with a wait until the screen settles. Attendi polls every 50 ms
 * until the screen text matches and, after the timeout, fails with the whole screen.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json;
using Xamarin.Forms.Platform.Android;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace pririto.Tests
{
    /// <summary>
    /// The till server stand-in on a free loopback port and the phone stand-in running the app
    /// from MainActivity, with its own data folder; the screen is driven by what it shows.
    /// </summary>
    public sealed class Telefono : IDisposable
    {
        private WebApplication _server;

        public Telefono(bool tablet = false, string home = null, bool server = true)
        {
            if (server)
            {
                // Port 0 lets the OS choose a free port; the real port is then read back from the
                // bound URL.
                _server = CassaServer.Program.Crea(new[] { "--urls", "http://127.0.0.1:0" });
                _server.StartAsync().GetAwaiter().GetResult();
                Porta = new Uri(_server.Urls.First()).Port;
            }
            Home = home ?? Directory.CreateTempSubdirectory("pririto").FullName;
            Avvia(tablet);
        }

        public string Home { get; }
        public int Porta { get; }
        public Schermo Schermo { get; private set; }
        /// <summary>
        /// The server's own Cassa, read from its service container, which tests use to seed and
        /// inspect data.
        /// </summary>
        public CassaServer.Cassa Cassa => (CassaServer.Cassa)_server.Services.GetService(typeof(CassaServer.Cassa));

        public void Avvia(bool tablet = false)
        {
            // Closes any earlier screen, so Avvia can also restart the app on the same home
            // folder.
            Schermo?.Chiudi();
            Environment.SetEnvironmentVariable("HOME", Home);
            // Clearing XDG_DATA_HOME makes .NET derive local app data from HOME, which keeps the
            // app's files under Home.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
            Schermo = new Schermo(tablet);
            Schermo.Avvia(typeof(pririto.Droid.MainActivity).Assembly);
            Schermo.AttendiQuiete();
        }

        public string Testo => Schermo.Testo();

        public void SpegniServer() => _server.StopAsync().GetAwaiter().GetResult();

        /// <summary>
        /// The screen once it shows the text (a regular expression).
        /// </summary>
        public string Attendi(string testo, int millisecondi = 10000)
        {
            var fine = DateTime.Now.AddMilliseconds(millisecondi);
            string schermo;
            // Multiline lets ^ and $ match at each screen line, which Rispondi's ^---- pattern
            // relies on.
            while (!Regex.IsMatch(schermo = Testo, testo, RegexOptions.Multiline))
            {
                if (DateTime.Now > fine)
                    throw new Xunit.Sdk.XunitException("atteso \"" + testo + "\" sullo schermo:\n" + schermo);
                Thread.Sleep(50);
            }
            return schermo;
        }

        public void Esegui(string comando)
        {
            Schermo.Esegui(comando);
            Schermo.AttendiQuiete();
        }

        /// <summary>
        /// Taps the numbered element whose line matches (the nth of them).
        /// </summary>
        public void Tocca(string testo, int n = 0)
        {
            Esegui("tap " + Numero(testo, n));
        }

        public void Scrivi(string testo, string campo = "____", int n = 0)
        {
            Esegui("type " + Numero(campo, n) + " " + testo);
        }

        /// <summary>
        /// Answers the dialog on top, once there is one.
        /// </summary>
        public void Rispondi(string risposta)
        {
            // Dialogs appear as lines starting with ----, and the answer is then sent as a raw
            // command.
            Attendi("^---- ");
            Esegui(risposta);
        }

        private string Numero(string testo, int n)
        {
            var fine = DateTime.Now.AddSeconds(10);
            while (true)
            {
                var schermo = Testo;
                // Only numbered lines count, and the pattern is matched against the text after the
                // number; n picks among several matches in screen order.
                var righe = schermo.Split('\n').Select(r => Regex.Match(r, @"^\[(\d+)\] (.*)$")).Where(m => m.Success && Regex.IsMatch(m.Groups[2].Value, testo)).ToList();
                if (righe.Count > n)
                    return righe[n].Groups[1].Value;
                if (DateTime.Now > fine)
                    throw new Xunit.Sdk.XunitException("nessun \"" + testo + "\" n." + n + " sullo schermo:\n" + schermo);
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// J1: the settings point at this server.
        /// </summary>
        public void Configura(bool arrivi = false, int porta = 0)
        {
            Tocca("IMPOSTAZIONI");
            Scrivi("127.0.0.1", "____", 0);
            // The first blank field takes the address and the second the port, where 0 means this
            // instance's server port.
            Scrivi((porta == 0 ? Porta : porta).ToString(), "____", 1);
            if (arrivi)
                Tocca("ATTIVA GESTIONE ARRIVI");
            Tocca("conferma");
            Attendi("INSERISCI IL PIN");
        }

        public void Accedi(string pin = "1234")
        {
            foreach (var cifra in pin)
                Tocca("^" + cifra + "$");
            Tocca("^OK$");
        }

        /// <summary>
        /// A request straight to the till server, as another device would send it.
        /// </summary>
        public string Invia(string percorso, object corpo)
        {
            using (var client = new HttpClient())
                return client.PostAsync("http://127.0.0.1:" + Porta + percorso, new StringContent(JsonConvert.SerializeObject(corpo))).Result.Content.ReadAsStringAsync().Result;
        }

        public void Dispose()
        {
            // The screen receives a sleep command and is closed before the server stops.
            Schermo.Esegui("sleep");
            Schermo.Chiudi();
            _server?.StopAsync().GetAwaiter().GetResult();
        }
    }
}
