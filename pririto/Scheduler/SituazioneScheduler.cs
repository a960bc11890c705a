/*
 * Polls the server every two seconds for the current state of all tables and publishes messages on
 * the engine bus, grouped by each table's state. Start arms a Xamarin.Forms timer, and the timer
 * callback keeps firing while _continue is true. Stop clears that flag, so the timer ends after
 * its next tick. Each tick starts a fetch only when the previous fetch has finished, as tracked by
 * _in_esecuzione, so a slow response makes later ticks skip instead of stacking up requests.
 */
using Zennebex.Cassa.Contracts;
using Zennebex.Cassa.Domain;
using Zennebex.Servizio.Infrastructure;
using System;
using System.Linq;
using Xamarin.Forms;
using pririto.Services;

namespace pririto.Scheduler
{
    public static class SituazioneScheduler
    {
        /// <summary>
        /// The timer callback returns this value, and false ends the timer.
        /// </summary>
        private static bool _continue = true;
        /// <summary>
        /// Set before each fetch and cleared when its continuation ends, on both the empty and the
        /// normal path.
        /// </summary>
        private static bool _in_esecuzione = false;

        public static void Start()
        {
            // Reset here so that calling Start after Stop runs the timer again.
            _continue = true;
            Device.StartTimer(TimeSpan.FromSeconds(2), () =>
            {
                if (!_in_esecuzione)
                {
                    _in_esecuzione = true;

                    RestManager.GetSituazioneAggiornataAsync()
                    .ContinueWith((t) =>
                    {
                        var situazione = t.Result;
                        // An empty situation publishes nothing, but the flag must still be cleared
                        // here, or every later tick would be skipped.
                        if (situazione.Count() == 0)
                        {
                            _in_esecuzione = false;
                            return;
                        }

                        var liberi = situazione.Where(x => x.Stato == StatoTavolo.Libero).ToList();
                        var arrivi = situazione.Where(x => x.Stato == StatoTavolo.Bloccato).ToList();
                        var uniti = situazione.Where(x => x.Stato == StatoTavolo.UnitoAPadre).ToList();

                        // Freed tables go out first as one batched message holding all their ids,
                        // then one ArrivoTavoloEliminatoMessage per table. Publishes are not
                        // awaited, so the continuation does not wait for subscribers. Example:
                        // tables in states Libero, Bloccato and Occupato give one
                        // TavoloLiberatoMessage with one id, one ArrivoTavoloEliminatoMessage and
                        // one TavoloOccupatoMessage, followed by a TavoloArrivatoMessage and
                        // ArrivoTavoloRegistratoMessage pair.
                        if (liberi.Count > 0) Engine.Instance.Bus.PublishAsync(new TavoloLiberatoMessage { Ids = liberi.Select(x => x.Id).ToArray() });
                        foreach (var l in liberi) Engine.Instance.Bus.PublishAsync(new ArrivoTavoloEliminatoMessage { Id = l.Id });

                        foreach (var o in situazione.Where(x => x.Stato == StatoTavolo.Occupato))
                        {
                            Engine.Instance.Bus.PublishAsync(new TavoloOccupatoMessage  {
                                                                Id= o.Id,
                                                                Coperti= o.Coperti,
                                                                IdOrario= o.IdOrario,
                                                                Nome= o.Nome,
                                                                IdVendita= o.IdVendita});
                        }

                        // Preconto tables carry no IdVendita, unlike occupied tables.
                        foreach (var o in situazione.Where(x => x.Stato == StatoTavolo.Preconto))
                        {
                            Engine.Instance.Bus.PublishAsync(new TavoloPrecontoMessage  {
                                                                Id = o.Id,
                                                                Coperti = o.Coperti,
                                                                IdOrario = o.IdOrario,
                                                                Nome = o.Nome });
                        }

                        // Joined tables report their parent table through IdPadre.
                        foreach (var o in uniti)
                        {
                            Engine.Instance.Bus.PublishAsync(new TavoloUnitoMessage { 
                                                                IdFiglio = o.Id,
                                                                IdOrario = o.IdOrario,
                                                                IdPadre = o.IdPadre,
                                                                Nome = o.Nome});
                        }

                        // Each Bloccato table yields two messages, and only the second carries
                        // Incompleto; tables in states not matched above publish nothing.
                        foreach (var a in arrivi)
                        {
                            Engine.Instance.Bus.PublishAsync(new TavoloArrivatoMessage { 
                                                                Coperti = a.Coperti, 
                                                                Id = a.Id, 
                                                                IdOrario = a.IdOrario });
                            Engine.Instance.Bus.PublishAsync(new ArrivoTavoloRegistratoMessage {
                                                                Coperti = a.Coperti,
                                                                Id = a.Id,
                                                                IdOrario = a.IdOrario,
                                                                Incompleto = a.Incompleto });
                        }

                        _in_esecuzione = false;
                    });
                }

                // Returning false stops Device.StartTimer from scheduling the callback again.
                return _continue;
            });
        }

        public static void Stop()
        {
            // Takes effect at the next tick; a fetch already in progress still finishes and
            // publishes its messages.
            _continue = false;
        }

    }
}
