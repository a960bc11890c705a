/*
 * Backs the screen for an open table sale, built from a VenditaAperta whose rows are grouped by
 * course (Uscita) into Uscite, with a role-dependent list of action buttons in Azioni. Each action
 * follows the same pattern: optionally confirm or prompt, show a loading dialog, call the server
 * through RestManager or a raw HttpClient, hide the dialog, then either alert the returned message
 * or pop the page. Several actions first run ChiudiPopUp, which pops the modal FunzioniExtraPage;
 * that page is bound to this same instance, so its buttons reach these commands. The constructor
 * must complete its main-thread block before the commands other than Elimina are non-null.
 */
namespace pririto.ViewModel
{
    using Acr.UserDialogs;
    using pririto.Models;
    using pririto.Requests;
    using pririto.Services;
    using pririto.Views;
    using Zennebex.Cassa.Domain;
    using Zennebex.Servizio.Infrastructure;
    using Newtonsoft.Json;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Net.Http;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Xamarin.CommunityToolkit.ObjectModel;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    public class VisualizzaVenditaTavoloPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Parameterless constructor kept private, so every usable instance comes from a sale and
        /// has its groups and commands set up.
        /// </summary>
        private VisualizzaVenditaTavoloPageViewModel() : base() { }

        /// <summary>
        /// MUST run into the MAIN THREAD or the listview will not work properly. (MODAL PAGE isssue)
        /// </summary>
        public VisualizzaVenditaTavoloPageViewModel(VenditaAperta vendita)
        {
            // Elimina is assigned synchronously, while every other command is assigned inside the
            // dispatched block below and stays null until that block runs when the constructor is
            // called off the main thread.
            Elimina = CommandFactory.Create<string>(ExecuteElimina);
            MainThread.BeginInvokeOnMainThread(() =>
            {
                Id = vendita.Id;
                IdTavolo = vendita.IdTavolo;
                Vendita = vendita;
                Numero = vendita.Numero;

                // Coperti is read once here; later changes to the sale's covers are not reflected
                // unless the property is set again.
                Coperti = vendita.Righe.Coperti();

                // GroupBy keeps the order in which each course first appears, so rows in courses
                // 1, 1, 2 give two groups: course 1 with two rows, then course 2 with one.
                foreach (var item in vendita.Righe.GroupBy(x => x.Uscita).ToList())
                {
                    var grp = new UscitaVenditaViewModel();
                    grp.Uscita = item.Key;
                    foreach (var z in item)
                    {
                        grp.Righe.Add(z);
                    }

                    Uscite.Add(grp);
                }

                // The admin check runs twice so that "Cambia totale" is first and "Nomina il
                // tavolo" is last; a non-admin operator sees only the three middle buttons.
                if (Sessione.Operatore?.IsAdmin ?? false)
                {
                    Azioni.Add(new ButtonAction { Nome = "Cambia totale", Command = CommandFactory.Create(ExecuteCambiaTotale), BackgroundColor = Color.Black });
                }

                Azioni.Add(new ButtonAction { Nome = "Chiedi preconto", Command = CommandFactory.Create(ExecuteChiediPreconto), BackgroundColor = Color.Orange });
                Azioni.Add(new ButtonAction { Nome = "Ristampa", Command = CommandFactory.Create(ExecuteRistampa), BackgroundColor = Color.Green });
                Azioni.Add(new ButtonAction { Nome = "Aggiungi coperti", Command = CommandFactory.Create(ExecuteAggiungiCoperti), BackgroundColor = Color.CadetBlue });

                if (Sessione.Operatore?.IsAdmin ?? false)
                {
                    Azioni.Add(new ButtonAction { Nome = "Nomina il tavolo", Command = CommandFactory.Create(ExecuteNominaIlTavolo), BackgroundColor = Color.Maroon });
                }

                Menu = CommandFactory.Create<string>(ExecuteMenu);
                SegueUscita = CommandFactory.Create<int>(ExecuteSegueUscita);
                AggiungiProdotti = CommandFactory.Create(ExecuteAggiungiProdotti);
                FunzioniExtra = CommandFactory.Create(ExecuteFunzioniExtra);
                AggiungiCoperti = CommandFactory.Create(ExecuteAggiungiCoperti);
                ChiudiPopUp = CommandFactory.Create(ExecuteChiudiPopUp);
            });
        }

        public ObservableCollection<ButtonAction> Azioni { get; set; } = new ObservableCollection<ButtonAction>();

        public ObservableCollection<UscitaVenditaViewModel> Uscite { get; set; } = new ObservableCollection<UscitaVenditaViewModel>();

        private bool _hasUscite;

        /// <summary>
        /// Bound by the page to show sale data such as the subtotal; ExecuteCambiaTotale raises its
        /// change notification by hand after mutating it in place.
        /// </summary>
        public VenditaAperta Vendita
        {
            get => vendita; set
            {
                SetProperty(ref vendita, value);
            }
        }

        public bool HasUscite
        {
            get => _hasUscite; set
            {
                SetProperty(ref _hasUscite, value);
            }
        }

        private string _id;
        private string _idTavolo;
        private long _numero;
        private int _coperti;
        private VenditaAperta vendita;

        public string Id { get => _id; set => SetProperty(ref _id, value); }
        public string IdTavolo { get => _idTavolo; set => SetProperty(ref _idTavolo, value); }
        public long Numero { get => _numero; set => SetProperty(ref _numero, value); }
        public int Coperti
        {
            get => _coperti;
            set
            {
                SetProperty(ref _coperti, value);
            }
        }

        public ICommand AggiungiProdotti { get; set; }
        public ICommand FunzioniExtra { get; set; }
        public ICommand ChiediPreconto { get; set; }

        /// <summary>
        /// Asks the server to produce a pre-bill for the table by POSTing a JSON body holding only
        /// IdTavolo to the configured host and port.
        /// </summary>
        public async void ExecuteChiediPreconto()
        {
            this.ChiudiPopUp.Execute(null);

            UserDialogs.Instance.ShowLoading("OPERAZIONE IN CORSO");

            //allinea le altre islas
            await Task.Delay(100);

            using var httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Add("Accept", "application/json");
            var req = new HttpRequestMessage(HttpMethod.Post, $"http://{Sessione.Configurazione.Ip}:{Sessione.Configurazione.Porta}/api/v2/tavoli/preconto");
            var richiesta = new ChiediPrecontoRequest()
            {
                IdTavolo = this.IdTavolo,
            };

            req.Content = new StringContent(JsonConvert.SerializeObject(richiesta));

            HttpResponseMessage res;
            try
            {
                // Transport errors such as an unreachable host are caught here so the loading
                // dialog is always hidden before the alert is shown.
                res = await httpClient.SendAsync(req);
            }
            catch (System.Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                await UserDialogs.Instance.AlertAsync(ex.Message);
                return;
            }

            UserDialogs.Instance.HideLoading();

            // Only a successful server result clears the cached rows and leaves the screen; a
            // failed request or OperationResult shows its message and keeps the page open.
            if (res.IsSuccessStatusCode)
            {
                var esito = JsonConvert.DeserializeObject<OperationResult>(await res.Content.ReadAsStringAsync());

                if (esito.IsSuccess)
                {
                    Engine.Instance.LiteDb.GetCollection<RigaVendita>().DeleteMany(x => x.IdVendita == IdTavolo);
                    await Application.Current.MainPage.Navigation.PopAsync();
                }
                else
                {
                    await UserDialogs.Instance.AlertAsync(esito.Message);
                }
            }
            else
            {
                await UserDialogs.Instance.AlertAsync(await res.Content.ReadAsStringAsync());
            }
        }

        public ICommand SegueUscita { get; set; }

        /// <summary>
        /// Asks the server to send the given course for preparation; for uscita 2 the prompt reads
        /// "CONFERMI LA PREPARAZIONE DELLA 2^ USCITA?". Cancelling does nothing, and success leaves
        /// the page.
        /// </summary>
        public async void ExecuteSegueUscita(int uscita)
        {
            var result = await UserDialogs.Instance.ConfirmAsync($"CONFERMI LA PREPARAZIONE DELLA {uscita}^ USCITA?", "CONFERMA", "CONFERMA", "ANNULLA");
            if (result)
            {
                UserDialogs.Instance.ShowLoading("OPERAZIONE IN CORSO");

                //allinea le altre islas
                await Task.Delay(100);

                var res = await RestManager.SegueAsync(new SegueUscitaRequest
                {
                    IdVendita = Id,
                    Uscita = uscita,
                });

                UserDialogs.Instance.HideLoading();

                if (!res.IsSuccess)
                {
                    await UserDialogs.Instance.AlertAsync(res.Message);
                }
                else
                {
                    await Application.Current.MainPage.Navigation.PopAsync();
                }
            }
        }

        /// <summary>
        /// Reopens order taking for this sale, defaulting new items to the highest course already
        /// present: rows in courses 1 and 3 start the new page on course 3.
        /// </summary>
        public async void ExecuteAggiungiProdotti()
        {
            var ultimaUscita = this.Vendita.Righe.Select(x => x.Uscita).Max();
            // PresaComanda.Recupera runs before the new view model is built so the order-taking
            // state is loaded for this table and sale first.
            PresaComanda.Recupera(Vendita.IdTavolo, vendita.Id);
            var vm = new ModificaVenditaTavoloPageViewModel();
            vm.Uscita = ultimaUscita;
            var page = new RegistraVenditaTavoloPage();
            page.BindingContext = vm;
            await Application.Current.MainPage.Navigation.PushAsync(page);
            // Init runs only after the page has been pushed, so it sees the page already on the
            // navigation stack.
            vm.Init();
        }

        /// <summary>
        /// Closes the extra-functions modal, then opens the reprint page modally for this sale's
        /// Id.
        /// </summary>
        public async void ExecuteRistampa()
        {
            this.ChiudiPopUp.Execute(null);

            var page = new RistampaPage();
            page.BindingContext = new RistampaPageViewModel(Id);
            await Application.Current.MainPage.Navigation.PushModalAsync(page);
        }

        /// <summary>
        /// Lets an admin override the sale total; the prompt is pre-filled with the current
        /// subtotal formatted to two decimals.
        /// </summary>
        public async Task ExecuteCambiaTotale()
        {
            var result = await UserDialogs.Instance.PromptAsync("inserisci il nuovo totale", Vendita.SubTotale.ToString("N2"), "CONFERMA", "ANNULLA", "", InputType.DecimalNumber);
            if (result.Ok)
            {
                var valore = result.Value.ToDecimalOrNull();
                // Input that does not parse to a decimal sends nothing, yet the popup is still
                // closed at the end.
                if (valore.HasValue)
                {
                    UserDialogs.Instance.ShowLoading("OPERAZIONE IN CORSO");

                    //allinea le altre islas
                    await Task.Delay(100);
                    var res = await RestManager.CambiaTotaleAsync(new CambiaTotaleRequest()
                    {
                        IdVendita = Vendita.Id,
                        Totale = valore.Value,
                    });
                    UserDialogs.Instance.HideLoading();

                    if (res.IsSuccess)
                    {
                        // The local total changes only after the server accepts it; since Vendita
                        // is mutated in place, SetProperty would see the same reference and not
                        // notify, so the notification is raised explicitly.
                        Vendita.CambiaTotale(valore.Value);
                        this.OnPropertyChanged(nameof(Vendita));
                    }
                    else
                    {
                        await UserDialogs.Instance.AlertAsync(res.Message);
                    }
                }

                this.ChiudiPopUp.Execute(null);
            }
        }

        /// <summary>
        /// Renames the table on the server with the typed name. On failure it alerts and returns
        /// with the popup still open; on success, and also on cancel, it closes the popup and
        /// leaves the page.
        /// </summary>
        public async void ExecuteNominaIlTavolo()
        {
            var result = await UserDialogs.Instance.PromptAsync("NOME TAVOLO", null, "CONFERMA", "ANNULLA");
            if (result.Ok)
            {
                UserDialogs.Instance.ShowLoading(null);
                var esito = await RestManager.AliasTavoloAsync(new AliasTavoloRequest()
                {
                    IdTavolo = IdTavolo,
                    Nome = result.Value,
                });
                if (!esito.IsSuccess)
                {
                    UserDialogs.Instance.HideLoading();
                    await UserDialogs.Instance.AlertAsync(esito.Message);
                    return;
                }
            }

            this.ChiudiPopUp.Execute(null);
            await Application.Current.MainPage.Navigation.PopAsync();
            UserDialogs.Instance.HideLoading();
        }

        public ICommand Menu { get; set; }

        /// <summary>
        /// obj is a row Id searched across all course groups; an Id matching no row shows no menu
        /// at all.
        /// </summary>
        public async void ExecuteMenu(string obj)
        {
            var azioni = new List<string>();
            var riga = this.Uscite.SelectMany(x => x.Righe).Where(x => x.Id == obj).FirstOrDefault();
            if (riga == null) return;

            // Reordering is offered to everyone, while admins also get a delete or restore choice
            // depending on whether the row is already marked Eliminata.
            azioni.Add("RIORDINA");

            if (Sessione.Operatore.IsAdmin)
            {
                if (riga.Eliminata)
                {
                    azioni.Add("RIPRISTINA");
                }
                else
                {
                    azioni.Add("ELIMINA");
                }
            }

            // Choosing cancel returns a string that matches none of the three options below, so
            // nothing happens.
            string scelta = await UserDialogs.Instance.ActionSheetAsync("AZIONI POSSIBILI", "ANNULLA", "", null, azioni.ToArray());

            if (scelta == "RIORDINA")
            {
                AggiungiDiNuovoPage page = new AggiungiDiNuovoPage();
                var vm = new AggiungiDiNuovoPageViewModel();
                page.BindingContext = vm;

                // The product is looked up in the local LiteDb cache by the row's IdProdotto and
                // handed to the reorder page together with this sale's ids.
                var prodotto = Engine.Instance.LiteDb.GetCollection<Prodotto>().FindById(riga.IdProdotto);

                vm.IdVendita = vendita.Id;
                vm.IdTavolo = vendita.IdTavolo;
                vm.Prodotto = prodotto;

                await Application.Current.MainPage.Navigation.PushModalAsync(page);
            }

            if (scelta == "ELIMINA")
            {
                // Elimina and Ripristina repeat the admin check and ask their own confirmation, so
                // the menu choice alone changes nothing.
                this.ExecuteElimina(obj);
            }

            if (scelta == "RIPRISTINA")
            {
                this.ExecuteRipristina(obj);
            }
        }

        public ICommand Elimina { get; set; }

        /// <summary>
        /// Deletes one sale row by its Id on the server. Non-admins get no feedback at all, and on
        /// success the page is popped rather than Uscite being updated in place.
        /// </summary>
        public async void ExecuteElimina(string obj)
        {
            if (Sessione.Operatore.IsAdmin)
            {
                if (await UserDialogs.Instance.ConfirmAsync("CONFERMI LA CANCELLAZIONE", null, "CONFERMA", "ANNULLA"))
                {
                    UserDialogs.Instance.ShowLoading();

                    //allinea le altre islas
                    await Task.Delay(100);
                    var res = await RestManager.EliminaRigaVenditaAsync(new EliminaRigaVenditaRequest()
                    {
                        IdVendita = Vendita.Id,
                        IdRiga = obj,
                    });

                    UserDialogs.Instance.HideLoading();

                    if (res.IsSuccess)
                    {
                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                    else
                    {
                        await UserDialogs.Instance.AlertAsync(res.Message);
                    }
                }
            }
        }

        public ICommand Ripristina { get; set; }

        /// <summary>
        /// Mirrors ExecuteElimina but calls the restore endpoint, reusing the same request type
        /// with the sale Id and row Id.
        /// </summary>
        public async void ExecuteRipristina(string obj)
        {
            if (Sessione.Operatore.IsAdmin)
            {
                if (await UserDialogs.Instance.ConfirmAsync("CONFERMI IL RIPRISTINO DEL PRODOTTO?", null, "CONFERMA", "ANNULLA"))
                {
                    UserDialogs.Instance.ShowLoading();

                    //allinea le altre islas
                    await Task.Delay(100);
                    var res = await RestManager.RipristinaRigaVenditaAsync(new EliminaRigaVenditaRequest()
                    {
                        IdVendita = Vendita.Id,
                        IdRiga = obj,
                    });

                    UserDialogs.Instance.HideLoading();

                    if (res.IsSuccess)
                    {
                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                    else
                    {
                        await UserDialogs.Instance.AlertAsync(res.Message);
                    }
                }
            }
        }

        public async void ExecuteFunzioniExtra()
        {
            FunzioniExtraPage page = new FunzioniExtraPage();
            // The modal is bound to this same view model, so its buttons use Azioni and these
            // commands directly, and ChiudiPopUp is what dismisses it.
            page.BindingContext = this;
            await Application.Current.MainPage.Navigation.PushModalAsync(page);
        }

        public ICommand ChiudiPopUp { get; set; }

        /// <summary>
        /// Pops the top modal page; callers invoke it before navigating so that the extra-functions
        /// page does not stay open underneath.
        /// </summary>
        public async Task ExecuteChiudiPopUp()
        {
            await Application.Current.MainPage.Navigation.PopModalAsync();
        }

        public ICommand AggiungiCoperti { get; set; }

        /// <summary>
        /// Reachable both from the Azioni button and from the AggiungiCoperti command; in both
        /// cases the current modal is popped first so only the covers page is left on the modal
        /// stack.
        /// </summary>
        public async Task ExecuteAggiungiCoperti()
        {
            //change page
            await Application.Current.MainPage.Navigation.PopModalAsync();

            var page = new AggiungiCopertiPage();
            // The covers page receives the whole sale object.
            var vm = new AggiungiCopertiPageViewModel(Vendita);
            page.BindingContext = vm;
            await Application.Current.MainPage.Navigation.PushModalAsync(page);
        }
    }
}
