/*
 * Drives the home screen of tables grouped into rooms. ExecuteAggiorna fetches the service
 * situation and groups it by room into Sale, and Tavoli shows the tables of SalaSelezionata as
 * rebuilt by ExecuteOnSalaSelezionata. Tapping a table checks for an open sale and then shows it,
 * starts an order, or, when arrivals are used, offers an action sheet. Table-state messages reach
 * the Handle overloads, which update the matching entry in Sale on the main thread and then
 * rebuild Tavoli if that room is selected. The isBusy flag is shared by the navigation paths, so a
 * repeated tap during a push returns early.
 */
using Acr.UserDialogs;
using pririto.Models;
using pririto.Requests;
using pririto.Services;
using pririto.Views;
using Zennebex.Cassa.Contracts;
using Zennebex.Cassa.Domain;
using MemBus;
using Zennebex.Servizio.Infrastructure;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace pririto.ViewModel
{
    public class HomePageViewModel : ViewModelBase
    {
        /// <summary>
        /// Shared guard for the table-tap, arrivals and takeaway navigation: it is set before a
        /// push and cleared after it, and a second tap while it is set returns early.
        /// </summary>
        private bool isBusy;
        private bool _mostraMenu;
        private bool _usaArrivi;
        private SalaTavoloViewModel _salaSelezionata;
        private TavoloViewModel _tavoloSelezionato;
        private Command _onSalaSelezionata;
        private Command<TavoloViewModel> _onTavoloSelezionato;
        private Operatore _operatore;

        /// <summary>
        /// Every room with its tables, built by ExecuteAggiorna and changed in place by the Handle
        /// overloads.
        /// </summary>
        public ObservableCollection<SalaTavoloViewModel> Sale { get; set; } =
            new ObservableCollection<SalaTavoloViewModel>();

        /// <summary>
        /// The tables shown for the selected room. It is filled only by ExecuteOnSalaSelezionata
        /// from that room's tables, so a change made in Sale shows here only after that method runs
        /// again.
        /// </summary>
        public ObservableCollection<TavoloViewModel> Tavoli { get; set; } = new ObservableCollection<TavoloViewModel>();

        public HomePageViewModel()
        {
        
            this.UsaArrivi = Sessione.Configurazione.UsaArrivi;
            // Registers this instance with the bus; the Handle overloads below take the table
            // messages.
            Engine.Instance.Bus.Subscribe(this);
            Esci = CommandFactory.Create(() =>
            {
                Application.Current.MainPage = new MainPage();
            });
            Arrivi = CommandFactory.Create(ExecuteArrivi);
            Aggiorna = CommandFactory.Create(ExecuteAggiorna);
            // Starts the first load at once. ExecuteAggiorna is async void and returns at its
            // first await, so the commands below are still created before the constructor ends,
            // while the load finishes later.
            Aggiorna.Execute(null);
            ApriMenu = CommandFactory.Create(ExecuteApriMenu);
            Sincronizza = CommandFactory.Create(ExecuteSincronizza);
            Asporto = CommandFactory.Create(ExecuteAsporto);
            Operatore = Sessione.Operatore;
        }

        public bool MostraMenu
        {
            get => _mostraMenu;
            set => SetProperty(ref _mostraMenu, value);
        }

        public bool UsaArrivi
        {
            get => _usaArrivi;
            set => SetProperty(ref _usaArrivi, value);
        }

        public ICommand Esci { get; set; }
        public ICommand Aggiorna { get; set; }

        public SalaTavoloViewModel SalaSelezionata
        {
            get => _salaSelezionata;
            set => SetProperty(ref _salaSelezionata, value);
        }

        public TavoloViewModel TavoloSelezionato
        {
            get => _tavoloSelezionato;
            set => SetProperty(ref _tavoloSelezionato, value);
        }

        public Command OnSalaSelezionata =>
            _onSalaSelezionata ?? (_onSalaSelezionata = new Command(ExecuteOnSalaSelezionata));

        public Command<TavoloViewModel> OnTavoloSelezionato =>
            _onTavoloSelezionato ?? (_onTavoloSelezionato = new Command<TavoloViewModel>(ExecuteOnTavoloSelezionato));

        /// <summary>
        /// Handles a tap on a table. The 100 ms delay lets the loading dialog appear before the
        /// request is made.
        /// </summary>
        async void ExecuteOnTavoloSelezionato(TavoloViewModel parameter)
        {
            if(parameter == null) return;
            UserDialogs.Instance.ShowLoading();
            await Task.Delay(100);
            TavoloSelezionato = parameter;
            // A successful result with a null Value means the table has no open sale. A failed
            // result opens no page and shows its message.
            var result = await RestManager.GetVenditaByIdTavoloAsync(TavoloSelezionato.Id);
            if (result.IsSuccess)
            {
                if (result.Value != null)
                {
                    var vendita = result.Value;
                    // A navigation is already in progress, so this hides the loader started above
                    // and drops the tap.
                    if(isBusy) { UserDialogs.Instance.HideLoading(); return; }
                    isBusy = true;
                    var page = new VisualizzaVenditaTavoloPage();
                    // In this branch the binding context is set after the push, unlike the other
                    // branches.
                    await Application.Current.MainPage.Navigation.PushAsync(page);
                    var vm = new VisualizzaVenditaTavoloPageViewModel(vendita);
                    page.BindingContext = vm;
                    isBusy = false;
                }
                else if (Sessione.Configurazione.UsaArrivi)
                {
                    // Any answer other than the three options, such as cancelling, matches no
                    // branch below and leaves the table as it is.
                    var action = await UserDialogs.Instance.ActionSheetAsync("SCEGLI AZIONE", "ANNULLA", null, null, "OCCUPA IL TAVOLO", "PRENDI LA COMANDA", "ELIMINA ARRIVO");
                    if (action == "OCCUPA IL TAVOLO")
                    {
                        var page = new OccupaTavoloPage();
                        var viewModel = new OccupaTavoloPageViewModel(TavoloSelezionato.Id);
                        page.BindingContext = viewModel;
                        await Application.Current.MainPage.Navigation.PushAsync(page);
                    }
                    else if (action == "PRENDI LA COMANDA")
                    {
                        // Prepares PresaComanda for this table before
                        // InserisciVenditaTavoloPageViewModel is created and initialised, in the
                        // same order as the branch without arrivals.
                        PresaComanda.Recupera(TavoloSelezionato.Id, null);
                        var viewModel = new InserisciVenditaTavoloPageViewModel();
                        viewModel.Init();
                        var page = new RegistraVenditaTavoloPage();
                        page.BindingContext = viewModel;
                        await Application.Current.MainPage.Navigation.PushAsync(page);
                    }
                    else if (action == "ELIMINA ARRIVO")
                    {
                        // Clears the arrival with an empty Motivo and the current operator's Id.
                        // Only a failure is reported.
                        var esito = await RestManager.PulisciAsync(new LiberaTavoloRequest()
                        {
                            IdTavolo = TavoloSelezionato.Id,
                            IdOperatore = Sessione.Operatore.Id,
                            Motivo = string.Empty
                        });
                        if (!esito.IsSuccess) await UserDialogs.Instance.AlertAsync(esito.Message);
                    }
                }
                else
                {
                    // Same guard as in the open-sale branch.
                    if(isBusy) { UserDialogs.Instance.HideLoading(); return; }
                    isBusy = true;
                    PresaComanda.Recupera(TavoloSelezionato.Id, null);
                    var viewModel = new InserisciVenditaTavoloPageViewModel();
                    viewModel.Init();
                    var page = new RegistraVenditaTavoloPage();
                    page.BindingContext = viewModel;
                    await Application.Current.MainPage.Navigation.PushAsync(page);
                    isBusy = false;
                }
              
            }
            // Every path reaches this except the two busy returns, which hide the loader
            // themselves. The failure alert is shown only after the loader is gone.
            UserDialogs.Instance.HideLoading();
            if (!result.IsSuccess) await UserDialogs.Instance.AlertAsync(result.Message);
        }

        /// <summary>
        /// Rebuilds Tavoli from SalaSelezionata, falling back to the first room when nothing is
        /// selected. The Handle overloads run it after changing a room and ExecuteAggiorna runs it
        /// after a reload. The argument they pass is ignored because this action takes none.
        /// </summary>
        private void ExecuteOnSalaSelezionata()
        {
            if(SalaSelezionata == null) SalaSelezionata = Sale.FirstOrDefault();
            Tavoli.Clear();
            foreach (var tavolo in SalaSelezionata.Tavoli)
            {
                Tavoli.Add(tavolo.Copy<TavoloViewModel>());
            }
        }

        public async void ExecuteAggiorna()
        {
            UserDialogs.Instance.ShowLoading("operazione in corso");
            await Task.Delay(100);
            Sale.Clear();
            Tavoli.Clear();
            
            // ConfigureAwait(false) lets the rest continue off the UI thread, which is why each
            // change to Sale below is queued with BeginInvokeOnMainThread.
            var servizioTavoli = await RestManager.GetSituazioneAsync().ConfigureAwait(false);
            // Groups by room id, and a group whose first entry has no Sala is skipped. Example: in
            // one room, tables (Numero 2), (1, "B") and (1, "A") are listed as 1A, 1B, 2.
            var raggruppa = servizioTavoli.GroupBy(x => x.IdSala);
            foreach (var gruppo in raggruppa)
            {
                var sala = gruppo.Select(x => x.Sala).FirstOrDefault();
                if (sala != null)
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        var salaTavolo = new SalaTavoloViewModel { Nome = sala };
                        foreach (var servizioTavolo in gruppo.OrderBy(x => x.Numero).ThenBy(x => x.Suffisso))
                        {
                            salaTavolo.Tavoli.Add(servizioTavolo.Copy<TavoloViewModel>());
                        }

                        Sale.Add(salaTavolo);
                    });
                }
            }

            // Queued after the rooms, so it sees them. An existing selection is kept across
            // refreshes by Nome, and points at the rebuilt room.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                if (Sale.Count > 0)
                {
                    // When nothing was selected before, or no rebuilt room has the old Nome, this
                    // yields null, and ExecuteOnSalaSelezionata then picks the first room.
                    SalaSelezionata = Sale.FirstOrDefault(x => x.Nome == SalaSelezionata?.Nome);
                    ExecuteOnSalaSelezionata();
                }
            });
            // Runs as soon as the work is queued, so the loader can close before the queued room
            // updates have run.
            UserDialogs.Instance.HideLoading();
        }

        public Operatore Operatore
        {
            get => _operatore;
            set => SetProperty(ref _operatore, value);
        }

        public ICommand Arrivi { get; set; }

        /// <summary>
        /// Loads the arrivals list before pushing it modally, so the page opens already filled.
        /// </summary>
        public async Task ExecuteArrivi()
        {
            if(isBusy) return;
            isBusy = true;
            var page = new ListaArriviPage();
            var viewModel = new ListaArriviPageViewModel();
            page.BindingContext = viewModel;
            await viewModel.Load();
            await Application.Current.MainPage.Navigation.PushModalAsync(page);
            isBusy = false;
        }


        public ICommand Asporto { get; set; }

        /// <summary>
        /// Loads the takeaway list before the push and closes the side menu after it.
        /// </summary>
        public async void ExecuteAsporto()
        {
            if(isBusy) return;
            isBusy = true;
            var page = new ListaAsportoPage();
            var viewModel = new ListaAsportoPageViewModel();
            page.BindingContext = viewModel;
            await viewModel.Load();
            await Application.Current.MainPage.Navigation.PushAsync(page);
            MostraMenu = false;
            isBusy = false;
        }

        /// <summary>
        /// Marks the table with the message's Id as occupied, using Coperti, IdVendita, IdOrario
        /// and Nome. The work is queued on the main thread because it changes bound view models.
        /// The search stops at the first room holding that Id, and Tavoli is rebuilt only if that
        /// room is selected.
        /// </summary>
        public void Handle(TavoloOccupatoMessage message)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                foreach (var sala in Sale)
                {
                    var tavolo = sala.Tavoli.Where(x => x.Id == message.Id).FirstOrDefault();
                    if (tavolo != null)
                    {
                        tavolo.Occupa(message.Coperti, message.IdVendita, message.IdOrario, message.Nome);
                        if (SalaSelezionata?.Nome == sala.Nome)
                        {
                            OnSalaSelezionata.Execute(sala);
                        }

                        break;
                    }
                }
            });
        }

        public ICommand ApriMenu { get; set; }

        public void ExecuteApriMenu()
        {
            // Toggles the side menu. ExecuteAsporto also closes it after navigating.
            MostraMenu = !MostraMenu;
        }

        public ICommand Sincronizza { get; set; }

        /// <summary>
        /// Manual sync with a loader. Unlike ExecuteAggiorna, it does not reload the rooms.
        /// </summary>
        public async void ExecuteSincronizza()
        {
            UserDialogs.Instance.ShowLoading("operazione in corso");
            await RestManager.SincronizzaAsync();
            UserDialogs.Instance.HideLoading();

        }

    

        /// <summary>
        /// Same lookup and refresh as the occupied handler, applying Attendi with Coperti and
        /// IdOrario.
        /// </summary>
        public void Handle(TavoloIncompletoMessage message)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                foreach (var sala in Sale)
                {
                    var tavolo = sala.Tavoli.Where(x => x.Id == message.Id).FirstOrDefault();
                    if (tavolo != null)
                    {
                        tavolo.Attendi(message.Coperti, message.IdOrario);
                        if (SalaSelezionata?.Nome == sala.Nome)
                        {
                            OnSalaSelezionata.Execute(sala);
                        }

                        break;
                    }
                }
            });
        }

        /// <summary>
        /// Same pattern, applying Accomoda with Coperti and IdOrario.
        /// </summary>
        public void Handle(TavoloArrivatoMessage message)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                foreach (var sala in Sale)
                {
                    var tavolo = sala.Tavoli.Where(x => x.Id == message.Id).FirstOrDefault();
                    if (tavolo != null)
                    {
                        tavolo.Accomoda(message.Coperti, message.IdOrario);
                        if (SalaSelezionata?.Nome == sala.Nome)
                        {
                            OnSalaSelezionata.Execute(sala);
                        }

                        break;
                    }
                }
            });

        }

        /// <summary>
        /// Same pattern, applying Preconto, which also takes Nome.
        /// </summary>
        public void Handle(TavoloPrecontoMessage message)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                foreach (var sala in Sale)
                {
                    var tavolo = sala.Tavoli.Where(x => x.Id == message.Id).FirstOrDefault();
                    if (tavolo != null)
                    {
                        tavolo.Preconto(message.Coperti, message.IdOrario, message.Nome);
                        if (SalaSelezionata?.Nome == sala.Nome)
                        {
                            OnSalaSelezionata.Execute(sala);
                        }

                        break;
                    }
                }
            });

        }

        /// <summary>
        /// Frees every table whose Id is in message.Ids. It goes through all rooms with no early
        /// exit, since the ids may span rooms. The selected room's Tavoli is rebuilt when the loop
        /// reaches it, even if none of its tables was freed.
        /// </summary>
        public void Handle(TavoloLiberatoMessage message)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                foreach (var sala in Sale)
                {
                    var tavoli = sala.Tavoli.Where(x => message.Ids.Contains(x.Id)).ToList();
                    foreach (var servizioTavolo in tavoli)
                    {
                        servizioTavolo.Libera();
                    }

                    if (SalaSelezionata?.Nome == sala.Nome)
                    {
                        OnSalaSelezionata.Execute(sala);
                    }
                }
            });

        }

        /// <summary>
        /// Only the child table changes, recording IdPadre through Unisci. The parent entry is left
        /// as it is.
        /// </summary>
        public void Handle(TavoloUnitoMessage message)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                foreach (var sala in Sale)
                {
                    var tavoloFiglio = sala.Tavoli.Where(x => message.IdFiglio == x.Id).FirstOrDefault();
                    if (tavoloFiglio != null)
                    {
                        tavoloFiglio.Unisci(message.IdPadre);
                        if (SalaSelezionata?.Nome == sala.Nome)
                        {
                            OnSalaSelezionata.Execute(sala);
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
                foreach (var sala in Sale)
                {
                    // The source is searched room by room. The destination is searched across all
                    // rooms, since it may be elsewhere.
                    var tavoloDa = sala.Tavoli.Where(x => message.IdTavoloPartenza == x.Id).FirstOrDefault();
                    if (tavoloDa != null)
                    {
                        // The destination may be in another room.
                        var tavoloA = Sale.SelectMany(x => x.Tavoli).Where(x => message.IdTavoloDestinazione == x.Id).FirstOrDefault();
                        // The destination takes Coperti from the message, but IdVendita, IdOrario
                        // and Nome from the source. These are read before Libera is called on the
                        // source.
                        tavoloA.Occupa(message.Coperti, tavoloDa.IdVendita, tavoloDa.IdOrario, tavoloDa.Nome);
                        tavoloDa.Libera();
                        // Tavoli is rebuilt when either end of the move is in the selected room.
                        // The rebuild always uses SalaSelezionata, not the sala passed.
                        if (SalaSelezionata?.Nome == sala.Nome || SalaSelezionata?.Tavoli.Contains(tavoloA) == true)
                        {
                            OnSalaSelezionata.Execute(sala);
                        }

                        break;
                    }
                }
            });
        }

        /// <summary>
        /// A catalogue sync message triggers another SincronizzaAsync, with no loader shown.
        /// </summary>
        public async void Handle(CatalogoSincronizzatoMessage message)
        {
            await RestManager.SincronizzaAsync();
        }
    }


}
