/*
 * Keeps the tablet home page's rooms and arrivals views in step with messages from
 * Engine.Instance.Bus, to which the view model subscribes itself at construction. Each table
 * Handle overload posts its work to the main thread, finds the affected table by Id across
 * SituazioneTavoli.Sale, changes its state, and re-executes OnSalaSelezionata when the selected
 * room is the one changed. Arrival messages reload SituazioneArrivi instead. Both ways off the
 * page, Esci and MostraImpostazioni, dispose the subscription before replacing
 * App.Current.MainPage.
 */
using pririto.Models;
using pririto.Services;
using pririto.Views;
using Zennebex.Cassa.Contracts;
using Zennebex.Cassa.Domain;
using Zennebex.Servizio.Infrastructure;
using System.Linq;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace pririto.ViewModel
{
    public class HomePageTabletViewModel : ViewModelBase
    {
        /// <summary>
        /// Token returned by Subscribe; it is the only handle this class keeps for ending the bus
        /// subscription.
        /// </summary>
        System.IDisposable _subscriber;

        private SituazioneTavoliViewModel _situazioneTavoli;

        private SituazioneArriviViewModel _situazioneArrivi;

        public StateManager StateManager { get; set; } = StateManager.Instance;

        public HomePageTabletViewModel()
        {
            Esci = CommandFactory.Create(ExecuteEsci);
            // Ends the subscription before the root page is swapped to settings, the same order
            // ExecuteEsci follows.
            MostraImpostazioni = CommandFactory.Create(() =>
            {
                _subscriber.Dispose();
                App.Current.MainPage = new ImpostazioniPage();
            });

            // Registers this instance itself with the bus, so its Handle overloads are what
            // process the messages.
            _subscriber = Engine.Instance.Bus.Subscribe(this);
            SituazioneTavoli = new SituazioneTavoliViewModel();
            SituazioneArrivi = new SituazioneArriviViewModel();
        }

        public SituazioneTavoliViewModel SituazioneTavoli { get => _situazioneTavoli; set => SetProperty(ref _situazioneTavoli, value); }
        public SituazioneArriviViewModel SituazioneArrivi { get => _situazioneArrivi; set => SetProperty(ref _situazioneArrivi, value); }

        #region Commands
        public ICommand Esci { get; set; }
        public ICommand MostraImpostazioni { get; set; }
        public void ExecuteEsci()
        {
            // Disposed first, so no message handled after this point updates the page being
            // discarded.
            _subscriber.Dispose();

            // Builds a fresh MainPageViewModel each time instead of reusing one, then makes the
            // new page the application root.
            MainPage page = new MainPage();
            page.BindingContext = new MainPageViewModel();
            App.Current.MainPage = page;
        }
        #endregion

        #region Message Handling
        /// <summary>
        /// Arrival changes reload the whole arrivals list rather than patching a single entry.
        /// </summary>
        public void Handle(ArrivoTavoloRegistratoMessage message)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                SituazioneArrivi.Load();
            });
        }
        public void Handle(ArrivoTavoloEliminatoMessage message)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                SituazioneArrivi.Load();
            });
        }


        public void Handle(TavoloOccupatoMessage message)
        {
            // Bus messages are handled on the UI thread, where bound table state may be changed.
            MainThread.BeginInvokeOnMainThread(() =>
            {
            foreach (var sala in SituazioneTavoli.Sale)
                {
                    // Tables are matched by Id; the first room holding a match wins, and the break
                    // below stops the search there.
                    var tavolo = sala.Tavoli.Where(x => x.Id == message.Id).FirstOrDefault();
                    if (tavolo != null)
                    {
                        tavolo.Occupa(message.Coperti, message.IdVendita, message.IdOrario, message.Nome);

                        // Rooms are compared by Nome. Re-running OnSalaSelezionata with this room
                        // lets the selected room's view pick up the change; with no room selected,
                        // the null-conditional makes the test false and nothing is re-executed.
                        if (SituazioneTavoli.SalaSelezionata?.Nome == sala.Nome)
                        {
                            SituazioneTavoli.OnSalaSelezionata.Execute(sala);
                        }
                        break;
                    }
                }
            });
        }

        public void Handle(TavoloIncompletoMessage message)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {

            foreach (var sala in SituazioneTavoli.Sale)
                {
                    var tavolo = sala.Tavoli.Where(x => x.Id == message.Id).FirstOrDefault();
                    if (tavolo != null)
                    {
                        // Same lookup and refresh as for TavoloOccupatoMessage, but the table is
                        // put through Attendi with only Coperti and IdOrario.
                        tavolo.Attendi(message.Coperti, message.IdOrario);

                        if (SituazioneTavoli.SalaSelezionata?.Nome == sala.Nome)
                        {
                            SituazioneTavoli.OnSalaSelezionata.Execute(sala);
                        }
                        break;
                    }
                }
            });
        }
        public void Handle(TavoloArrivatoMessage message)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {

            foreach (var sala in SituazioneTavoli.Sale)
                {
                    var tavolo = sala.Tavoli.Where(x => x.Id == message.Id).FirstOrDefault();
                    if (tavolo != null)
                    {
                        tavolo.Accomoda(message.Coperti, message.IdOrario);

                        if (SituazioneTavoli.SalaSelezionata?.Nome == sala.Nome)
                        {
                            SituazioneTavoli.OnSalaSelezionata.Execute(sala);
                        }
                        break;
                    }
                }
            });
        }
        public void Handle(TavoloPrecontoMessage message)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {

            foreach (var sala in SituazioneTavoli.Sale)
                {
                    var tavolo = sala.Tavoli.Where(x => x.Id == message.Id).FirstOrDefault();
                    if (tavolo != null)
                    {
                        // Passes the table's own current Coperti back, so only IdOrario and Nome
                        // come from the message.
                        tavolo.Preconto(tavolo.Coperti, message.IdOrario, message.Nome);

                        if (SituazioneTavoli.SalaSelezionata?.Nome == sala.Nome)
                        {
                            SituazioneTavoli.OnSalaSelezionata.Execute(sala);
                        }
                        break;
                    }
                }
            });
        }

        public void Handle(TavoloLiberatoMessage message)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {

                // Several tables, possibly in different rooms, can be freed at once.
                foreach (var sala in SituazioneTavoli.Sale)
                {
                    // No break here: every room is scanned, and ToList lets the count of matches
                    // in each room decide the refresh below. Example: Ids {A, B}, with A in room 1
                    // and B in the selected room 2, frees both tables, and only room 2 is
                    // re-executed.
                    var tavoli = sala.Tavoli.Where(x => message.Ids.Contains(x.Id)).ToList();
                    foreach (var tavolo in tavoli)
                    {
                        tavolo.Libera();
                    }

                    if (tavoli.Count > 0 && SituazioneTavoli.SalaSelezionata?.Nome == sala.Nome)
                    {
                        SituazioneTavoli.OnSalaSelezionata.Execute(sala);
                    }
                }
            });
        }
        public void Handle(TavoloUnitoMessage message)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {

                foreach (var sala in SituazioneTavoli.Sale)
                {
                    // Only the table named by IdFiglio changes, recording IdPadre on it; the table
                    // named by IdPadre is not touched here.
                    var tavolo = sala.Tavoli.Where(x => message.IdFiglio == x.Id).FirstOrDefault();
                    if (tavolo != null)
                    {
                        tavolo.Unisci(message.IdPadre);

                        if (SituazioneTavoli.SalaSelezionata?.Nome == sala.Nome)
                        {
                            SituazioneTavoli.OnSalaSelezionata.Execute(sala);
                        }
                        break;
                    }
                }

            });
        }
        public void Handle(TavoloSpostatoMessage message)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {

                foreach (var sala in SituazioneTavoli.Sale)
                {
                    // The source table is searched for room by room; the destination search runs
                    // only once the source has been found.
                    var tavolopartenza = sala.Tavoli.Where(x => message.IdTavoloPartenza == x.Id).FirstOrDefault();
                    if (tavolopartenza != null)
                    {
                        // The destination may be in another room.
                        var tavolodestinazione = SituazioneTavoli.Sale.SelectMany(x => x.Tavoli).Where(x => message.IdTavoloDestinazione == x.Id).FirstOrDefault();
                        // The destination takes the message's Coperti but the source's IdVendita,
                        // IdOrario and Nome, which are read before the source is freed on the next
                        // step.
                        tavolodestinazione.Occupa(message.Coperti, tavolopartenza.IdVendita, tavolopartenza.IdOrario, tavolopartenza.Nome);

                        tavolopartenza.Libera();

                        // The refresh runs when the selected room holds either the source, matched
                        // by name, or the destination, matched by reference.
                        if (SituazioneTavoli.SalaSelezionata?.Nome == sala.Nome || SituazioneTavoli.SalaSelezionata?.Tavoli.Contains(tavolodestinazione) == true)
                        {
                            SituazioneTavoli.OnSalaSelezionata.Execute(sala);
                        }
                        break;
                    }
                }
            });
        }
        /// <summary>
        /// Unlike the table handlers, this one is not posted to the main thread; it only awaits
        /// RestManager.SincronizzaAsync.
        /// </summary>
        public async void Handle(CatalogoSincronizzatoMessage message)
        {
            await RestManager.SincronizzaAsync();
        }

        #endregion
    }
}
