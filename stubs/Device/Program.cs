// Stand-in for the Android handheld: launches the head's MainLauncher activity and runs its
// screen on standard input and output. --tablet gives the tablet idiom; --home DIR the data folder.
using System;
using System.Threading;
using Xamarin.Forms.Platform.Android;

namespace Device
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var home = Array.IndexOf(args, "--home");
            if (home >= 0 && home + 1 < args.Length)
                Environment.SetEnvironmentVariable("HOME", args[home + 1]);

            var schermo = new Schermo(Array.IndexOf(args, "--tablet") >= 0);
            var stampa = new object();
            var ultimo = "";
            schermo.Messaggio += testo => { lock (stampa) Console.WriteLine(testo); };
            Action mostra = () =>
            {
                var testo = schermo.Testo();
                lock (stampa)
                {
                    if (testo == ultimo)
                        return;
                    ultimo = testo;
                    Console.WriteLine();
                    Console.Write(testo);
                    Console.WriteLine("> tap N | type N testo | back | sleep | resume | quit");
                }
            };

            schermo.Avvia(typeof(pririto.Droid.MainActivity).Assembly);
            schermo.AttendiQuiete();
            mostra();
            // What changes by itself (answers from the server, live updates) is shown as it comes.
            using (new Timer(_ => mostra(), null, 500, 500))
            {
                string riga;
                while (!schermo.Chiuso && (riga = Console.ReadLine()) != null)
                {
                    schermo.Esegui(riga);
                    schermo.AttendiQuiete();
                    mostra();
                }
            }
        }
    }
}
