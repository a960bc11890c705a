/*
 * Drives a screen that shows tables grouped by room and starts work on a tapped table. Load
 * fetches the table situation from the server and groups it by room into Sale. It then reselects a
 * room, which fills Tavoli with that room's tables. Tapping a table asks the server for the
 * table's open sale: if one exists, the sale is shown; otherwise the operator occupies the table,
 * frees it or takes an order. Order taking works on the shared PresaComanda state and on open
 * sales and rows kept in the local LiteDb store, either rebuilding a saved order or replacing it
 * with a new empty one.
 */
using Acr.UserDialogs;
using pririto.Models;
using pririto.Requests;
using pririto.Services;
using pririto.Views;
using Zennebex.Cassa.Domain;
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
    /// <summary>
    /// Sale holds every room from the last load, while Tavoli holds only the tables of
    /// SalaSelezionata and is rebuilt whenever a room is selected.
    /// </summary>
    public class SituazioneTavoliViewModel : ViewModelBase
    {
        private SalaTavoloViewModel _salaSelezionata;
        private TavoloViewModel _tavoloSelezionato;
        private Command _onSalaSelezionata;
        private Command<TavoloViewModel> _onTavoloSelezionato;
        public ObservableCollection<SalaTavoloViewModel> Sale { get; set; } = new ObservableCollection<SalaTavoloViewModel>();
        public ObservableCollection<TavoloViewModel> Tavoli { get; set; } = new ObservableCollection<TavoloViewModel>();

        /// <summary>
        /// Aggiorna reruns the same Load the constructor starts. Because Load is async void, the
        /// constructor returns before any data has arrived.
        /// </summary>
        public SituazioneTavoliViewModel()
        {
            this.Aggiorna = CommandFactory.Create(() => Load());
            Load();
        }

        public SalaTavoloViewModel SalaSelezionata
        {
            get { return this._salaSelezionata; }
            set { SetProperty(ref this._salaSelezionata, value); }
        }

        public TavoloViewModel TavoloSelezionato
        {
            get { return this._tavoloSelezionato; }
            set
            {
                SetProperty(ref this._tavoloSelezionato, value);
            }
        }

        /// <summary>
        /// Both commands are created on first read and the same instance is returned afterwards.
        /// </summary>
        public Command OnSalaSelezionata => _onSalaSelezionata ??
    (_onSalaSelezionata = new Command(ExecuteOnSalaSelezionata));

        public Command<TavoloViewModel> OnTavoloSelezionato => _onTavoloSelezionato ??
                    (_onTavoloSelezionato = new Command<TavoloViewModel>(ExecuteOnTavoloSelezionato));

        private async void ExecuteOnTavoloSelezionato(TavoloViewModel parameter)
        {
            if (parameter == null) return;
            UserDialogs.Instance.ShowLoading();
            await Task.Delay(100);
            // The selection is set only after the null check, and every later branch reads the
            // table id from TavoloSelezionato.
            this.TavoloSelezionato = parameter;
            var response = await RestManager.GetVenditaByIdTavoloAsync(this.TavoloSelezionato.Id);
            // The else binds to the inner null check: it runs only when the request succeeded and
            // the table has no open sale. A failed request skips both branches and goes straight
            // to HideLoading and its message.
            if (response.IsSuccess)
            if (response.Value != null)
            {
                var vendita = response.Value;
                // Updates the selected table's view model with the open sale's covers and id
                // before the sale is shown.
                this.TavoloSelezionato.Occupa(vendita.Coperti, vendita.Id, null, null);
                var page = new Views.VisualizzaVenditaTavoloPage();
                // The page is pushed first and gets its BindingContext only after navigation
                // completes.
                await Application.Current.MainPage.Navigation.PushAsync(page);
                var vm = new VisualizzaVenditaTavoloPageViewModel(vendita);
                page.BindingContext = vm;
            }
            else
            {
                // With UsaArrivi off, the operator skips the menu and goes straight to order
                // taking in the else branch below, which repeats the same steps as PRENDI LA
                // COMANDA.
                if (Sessione.Configurazione.UsaArrivi)
                {
                    // ANNULLA, or any answer that matches none of the three labels, runs no branch
                    // and falls through to HideLoading.
                    var selezione = await UserDialogs.Instance.ActionSheetAsync("SCEGLI AZIONE", "ANNULLA", null, null, new[] { "OCCUPA IL TAVOLO", "PRENDI LA COMANDA", "LIBERA TAVOLO" });
                    if (selezione == "OCCUPA IL TAVOLO")
                    {
                        var page = new OccupaTavoloPage();
                        // The occupy page receives only the table id.
                        var vm = new OccupaTavoloPageViewModel(this.TavoloSelezionato.Id);
                        page.BindingContext = vm;
                        await Application.Current.MainPage.Navigation.PushAsync(page);

                    }
                    else if (selezione == "PRENDI LA COMANDA")
                    {

                        // recupera becomes true only when a saved open sale for this table has at
                        // least one row and the operator picks RECUPERA COMANDA. A saved sale with
                        // zero rows is treated as if none existed and is replaced.
                        var recupera = false;
                        if (Engine.Instance.LiteDb.GetCollection<VenditaAperta>().Exists(x => x.IdTavolo == this.TavoloSelezionato.Id))
                        {
                            // If several saved sales share this table id, FindOne returns just one
                            // of them, and only that one's rows are counted.
                            var salvata = Engine.Instance.LiteDb.GetCollection<VenditaAperta>().FindOne(x => x.IdTavolo == this.TavoloSelezionato.Id);
                            if (Engine.Instance.LiteDb.GetCollection<RigaVendita>().Find(x => x.IdVendita == salvata.Id).ToList().Count > 0)
                            {
                                recupera = await UserDialogs.Instance.ConfirmAsync("HAI UNA COMANDA SU QUESTO TAVOLO. VUOI RECUPERARLA?", null, okText: "RECUPERA COMANDA", cancelText: "CREA NUOVA COMANDA");
                            }
                        }

                        // The order in progress is this table's, as PresaComanda.Recupera makes it on the phone.
                        PresaComanda.Instance.IdTavolo = this.TavoloSelezionato.Id;
                        // Dettaglio is emptied before either branch so it never keeps rows from an
                        // order on another table.
                        PresaComanda.Instance.Dettaglio.Clear();
                        if (recupera)
                        {
                            //vecchia comanda
                            var vendita = Engine.Instance.LiteDb.GetCollection<VenditaAperta>().FindOne(x => x.IdTavolo == this.TavoloSelezionato.Id);
                            // The recovered order keeps its saved id, so further rows stay linked
                            // to the same stored sale.
                            PresaComanda.Instance.Id = vendita.Id;

                            var vm = new InserisciVenditaTavoloPageViewModel();
                            var righe = Engine.Instance.LiteDb.GetCollection<RigaVendita>().Find(x => x.IdVendita == vendita.Id).ToList();
                            foreach (var item in righe)
                            {
                                // Rows are grouped into one UscitaVenditaViewModel per Uscita
                                // value, in order of first appearance. For example, rows a(1),
                                // b(2), c(1) produce two entries: Uscita 1 holding a and c, then
                                // Uscita 2 holding b.
                                var uscita = PresaComanda.Instance.Dettaglio.Where(x => x.Uscita == item.Uscita).FirstOrDefault();
                                if (uscita == null)
                                {
                                    uscita = new UscitaVenditaViewModel();
                                    uscita.Uscita = item.Uscita;
                                    PresaComanda.Instance.Dettaglio.Add(uscita);
                                }
                                uscita.Righe.Add(item);
                            }


                            var page = new Views.RegistraVenditaTavoloPage();

                            page.BindingContext = vm;

                            await Application.Current.MainPage.Navigation.PushAsync(page);
                            // Init runs after Dettaglio has been rebuilt and the page has been
                            // pushed.
                            vm.Init();
                        }
                        else
                        {
                            //pulisco la vecchia comanda
                            foreach (var vecchia in Engine.Instance.LiteDb.GetCollection<VenditaAperta>().Find(x => x.IdTavolo == this.TavoloSelezionato.Id).ToList())
                                Engine.Instance.LiteDb.GetCollection<RigaVendita>().DeleteMany(x => x.IdVendita == vecchia.Id);
                            // The rows of each saved sale are deleted first, using the sale ids,
                            // and only then the sales themselves. Reversing the order would lose
                            // the ids needed to find the rows.
                            Engine.Instance.LiteDb.GetCollection<VenditaAperta>().DeleteMany(x => x.IdTavolo == this.TavoloSelezionato.Id);


                            //nuova comanda
                            var vendita = new VenditaAperta();
                            // A fresh id keeps the new order apart from any sale deleted just
                            // above.
                            vendita.Id = IdGenerator.NewId();
                            vendita.IdTavolo = this.TavoloSelezionato.Id;
                            vendita.IdOperatore = Sessione.Operatore.Id;
                            vendita.Tipo = TipoServizio.Tavola;
                            // The sale is stored before PresaComanda.Id points to it, so the
                            // current order always refers to a saved record.
                            Engine.Instance.LiteDb.GetCollection<VenditaAperta>().Insert(vendita);
                            PresaComanda.Instance.Id = vendita.Id;
                            var vm = new InserisciVenditaTavoloPageViewModel();
                            // Removes any rows stored under the new id, so the order starts with
                            // an empty detail.
                            Engine.Instance.LiteDb.GetCollection<RigaVendita>().DeleteMany(x => x.IdVendita == vendita.Id);

                            var page = new Views.RegistraVenditaTavoloPage();

                            page.BindingContext = vm;

                            await Application.Current.MainPage.Navigation.PushAsync(page);
                            vm.Init();
                        }

                    }
                    else if (selezione == "LIBERA TAVOLO")
                    {
                        // Frees the table on the server with an empty reason; a refusal is shown, and
                        // the layout is not reloaded here.
                        var esito = await RestManager.PulisciAsync(new LiberaTavoloRequest()
                        {
                            IdTavolo = TavoloSelezionato.Id,
                            IdOperatore = Sessione.Operatore.Id,
                            Motivo = ""
                        });
                        // Only a refusal is shown; on success the menu simply closes.
                        if (!esito.IsSuccess) await UserDialogs.Instance.AlertAsync(esito.Message);
                    }
                }
                else
                {

                    // recupera has the same meaning as in PRENDI LA COMANDA: a saved sale with
                    // rows, plus the operator's confirmation.
                    var recupera = false;
                    if (Engine.Instance.LiteDb.GetCollection<VenditaAperta>().Exists(x => x.IdTavolo == this.TavoloSelezionato.Id))
                    {
                        var salvata = Engine.Instance.LiteDb.GetCollection<VenditaAperta>().FindOne(x => x.IdTavolo == this.TavoloSelezionato.Id);
                        if (Engine.Instance.LiteDb.GetCollection<RigaVendita>().Find(x => x.IdVendita == salvata.Id).ToList().Count > 0)
                        {
                            recupera = await UserDialogs.Instance.ConfirmAsync("HAI UNA COMANDA SU QUESTO TAVOLO. VUOI RECUPERARLA?", null, okText: "RECUPERA COMANDA", cancelText: "CREA NUOVA COMANDA");
                        }
                    }

                    // These steps bind the shared order to this table before it is either
                    // recovered or recreated.
                    PresaComanda.Instance.IdTavolo = this.TavoloSelezionato.Id;
                    PresaComanda.Instance.Dettaglio.Clear();
                    if (recupera)
                    {
                        //vecchia comanda
                        var vendita = Engine.Instance.LiteDb.GetCollection<VenditaAperta>().FindOne(x => x.IdTavolo == this.TavoloSelezionato.Id);

                        // The recovered order keeps its saved id, exactly as in the menu branch.
                        PresaComanda.Instance.Id = vendita.Id;

                        var vm = new InserisciVenditaTavoloPageViewModel();
                        var righe = Engine.Instance.LiteDb.GetCollection<RigaVendita>().Find(x => x.IdVendita == vendita.Id).ToList();
                        foreach (var item in righe)
                        {
                            var uscita = PresaComanda.Instance.Dettaglio.Where(x => x.Uscita == item.Uscita).FirstOrDefault();
                            if (uscita == null)
                            {
                                uscita = new UscitaVenditaViewModel();
                                uscita.Uscita = item.Uscita;
                                PresaComanda.Instance.Dettaglio.Add(uscita);
                            }
                            uscita.Righe.Add(item);
                        }


                        var page = new Views.RegistraVenditaTavoloPage();

                        page.BindingContext = vm;

                        await Application.Current.MainPage.Navigation.PushAsync(page);

                        // Init runs after Dettaglio has been rebuilt and the page has been pushed.
                        vm.Init();
                    }
                    else
                    {
                        //pulisco la vecchia comanda
                        foreach (var vecchia in Engine.Instance.LiteDb.GetCollection<VenditaAperta>().Find(x => x.IdTavolo == this.TavoloSelezionato.Id).ToList())
                            Engine.Instance.LiteDb.GetCollection<RigaVendita>().DeleteMany(x => x.IdVendita == vecchia.Id);
                        // Rows are cleared before their sales, for the same reason as in the menu
                        // branch.
                        Engine.Instance.LiteDb.GetCollection<VenditaAperta>().DeleteMany(x => x.IdTavolo == this.TavoloSelezionato.Id);


                        //nuova comanda
                        var vendita = new VenditaAperta();
                        vendita.Id = IdGenerator.NewId();
                        vendita.IdTavolo = this.TavoloSelezionato.Id;
                        vendita.IdOperatore = Sessione.Operatore.Id;
                        vendita.Tipo = TipoServizio.Tavola;
                        Engine.Instance.LiteDb.GetCollection<VenditaAperta>().Insert(vendita);
                        PresaComanda.Instance.Id = vendita.Id;
                        var vm = new InserisciVenditaTavoloPageViewModel();
                        // Removes any rows stored under the new id, so the order starts with an
                        // empty detail.
                        Engine.Instance.LiteDb.GetCollection<RigaVendita>().DeleteMany(x => x.IdVendita == vendita.Id);

                        var page = new Views.RegistraVenditaTavoloPage();

                        page.BindingContext = vm;

                        await Application.Current.MainPage.Navigation.PushAsync(page);

                        vm.Init();
                    }
                }
            }
            // Reached on every path. The error message, if any, is shown only after the indicator
            // is hidden.
            UserDialogs.Instance.HideLoading();
            if (!response.IsSuccess) await UserDialogs.Instance.AlertAsync(response.Message);
        }

        /// <summary>
        /// Rebuilds Tavoli from the selected room's tables, copying each one with
        /// DomainMapper.Copy.
        /// </summary>
        private void ExecuteOnSalaSelezionata()
        {
            // With no room selected, the first room is used. Load calls this only when Sale has at
            // least one room, so this fallback finds one there.
            if (SalaSelezionata == null)
                this.SalaSelezionata = this.Sale.FirstOrDefault();

            this.Tavoli.Clear();
            foreach (var t in this.SalaSelezionata.Tavoli)
            {
                this.Tavoli.Add(DomainMapper.Copy<TavoloViewModel>(t));
            }
        }

        public ICommand Aggiorna { get; set; }

        /// <summary>
        /// Reloads the whole situation: it clears both lists, fetches every table from the server,
        /// builds one room per IdSala, then restores the selection on the main thread.
        /// </summary>
        public async void Load()
        {
            //Aggiorna
            UserDialogs.Instance.ShowLoading("operazione in corso");
            this.IsRefreshing = true;

            await Task.Delay(100);
            // Both lists are emptied before the request, so the page shows nothing while the
            // server answers.
            this.Sale.Clear();
            this.Tavoli.Clear();

            // ConfigureAwait(false) lets the rest of Load run off the UI thread. That is why each
            // change to Sale and to the selection is posted with BeginInvokeOnMainThread.
            foreach (var gruppo in (await RestManager.GetSituazioneAsync().ConfigureAwait(false)).GroupBy(x => x.IdSala))
            {
                // The room name comes from the group's first entry. If that name is null, the
                // whole group is skipped and its tables never appear in any room.
                string sala = gruppo.Select(x => x.Sala).FirstOrDefault();
                if (sala != null)
                    MainThread.BeginInvokeOnMainThread(() => {
                        var salaTavolo = new SalaTavoloViewModel();
                        salaTavolo.Nome = sala;
                        // Tables are sorted by Numero, then Suffisso. For example, 3B, 1 and 3A
                        // come out as 1, 3A, 3B.
                        foreach (var item in gruppo.OrderBy(x => x.Numero).ThenBy(x => x.Suffisso))
                        {
                            salaTavolo.Tavoli.Add(DomainMapper.Copy<TavoloViewModel>(item));
                        }
                        this.Sale.Add(salaTavolo);

                    });
            }

            // Queued after the rooms, so it sees them. A refresh keeps the current selection by
            // Nome, pointing at the rebuilt room.
            MainThread.BeginInvokeOnMainThread(() => {
                if (this.Sale.Count > 0)
                {
                    // On the first load the selection is null; since rooms with a null name were
                    // skipped, nothing matches and SalaSelezionata becomes null. The same happens
                    // when the previously selected room no longer exists. In both cases
                    // ExecuteOnSalaSelezionata then falls back to the first room.
                    this.SalaSelezionata = this.Sale.FirstOrDefault(x => x.Nome == this.SalaSelezionata?.Nome);
                    this.OnSalaSelezionata.Execute(null);
                }
            });

            // These lines run as soon as the room updates are queued, without waiting for the main
            // thread to apply them.
            UserDialogs.Instance.HideLoading();
            this.IsRefreshing = false;
        }
    }
}
