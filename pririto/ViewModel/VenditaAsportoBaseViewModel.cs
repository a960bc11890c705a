/*
 * View model for the takeaway sales screen, reading catalogue data from the shared LiteDb store.
 * Init fills the top-level categories. Choosing a category, running a text search or asking for
 * favourites each refills the single Prodotti list. Selecting a product builds a
 * RegistraRigaVenditaAsportoPageViewModel with the product's ingredients, doughs and options and
 * pushes the row-entry page; Modifica does the same for an existing row and pre-selects its stored
 * choices. Quick add and Elimina change the shared PresaComandaAsporto order directly, so
 * ProdottoSelezionato must be set before VaiARiga or AggiungiProdottoRapido run, which the Execute
 * wrappers do.
 */
using Acr.UserDialogs;
using pririto.Models;
using pririto.Views;
using Zennebex.Cassa.Contracts;
using Zennebex.Cassa.Domain;
using Zennebex.Servizio.Infrastructure;
using MemBus;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace pririto.ViewModel
{
    /// <summary>
    /// The constructor creates the commands, except Elimina, which is built lazily the first time
    /// its getter is read.
    /// </summary>
    public class VenditaAsportoBaseViewModel : ObservableObject
    {
        /// <summary>
        /// Categorie is filled by Init with root categories only; SottoCategorie is refilled by the
        /// CategoriaSelezionata setter from the chosen category's children.
        /// </summary>
        public ObservableCollection<Categoria> Categorie { get; set; } = new();
        public ObservableCollection<Categoria> SottoCategorie { get; set; } = new();

        /// <summary>
        /// A range collection is used so the search commands can push a whole result with one
        /// AddRange notification; RicercaProdotti adds items one at a time instead.
        /// </summary>
        public ObservableRangeCollection<Prodotto> Prodotti { get; set; } = new();
        /// <summary>
        /// Guards VaiARiga against a second tap while the row page is being built; it is separate
        /// from the global App.IsBusy flag used by ExecuteModifica.
        /// </summary>
        private bool _isbusy = false;

        private PresaComandaAsporto _comanda;
        public PresaComandaAsporto Comanda
        {
            get => _comanda;
            set => SetProperty(ref _comanda, value);
        }

        private bool _mostraAttendiSegueUscita = false;
        public bool MostraAttendiSegueUscita
        {
            get => _mostraAttendiSegueUscita;
            set => SetProperty(ref _mostraAttendiSegueUscita, value);
        }

        private string _testo;
        public string Testo
        {
            get => _testo;
            set => SetProperty(ref _testo, value);
        }
        public VenditaAsportoBaseViewModel()
        {
            // Comanda refers to the PresaComandaAsporto singleton, so quick-added rows and rows
            // removed by ExecuteElimina through PresaComandaAsporto.Instance belong to the same
            // order.
            Comanda = PresaComandaAsporto.Instance;
            SelezionaProdotto = CommandFactory.Create<Prodotto>(ExecuteSelezionaProdotto);
            RicercaRapida = CommandFactory.Create(ExecuteRicercaRapida);
            RicercaPreferiti = CommandFactory.Create(ExecuteRicercaPreferiti);
            Modifica = CommandFactory.Create<RigaVendita>(ExecuteModifica);
            AggiungiProdotto = CommandFactory.Create<Prodotto>(ExecuteAggiungiProdotto);
            // Closing only hides the panel; SottoCategorie keeps its items until another category
            // with children is chosen.
            ChiudiSottoCategoria = CommandFactory.Create(() => { MostraSottoCategoria = false; });
        }

        private Categoria _categoriaSelezionata;
        public Categoria CategoriaSelezionata
        {
            get => _categoriaSelezionata;
            set
            {
                // The field is stored before RicercaProdotti runs, because that method reads
                // CategoriaSelezionata to build its query.
                SetProperty(ref _categoriaSelezionata, value);
                RicercaProdotti();

                // The panel opens only for a category with at least one child; for a leaf category
                // MostraSottoCategoria keeps its previous value, and a null selection skips this
                // block entirely.
                if (_categoriaSelezionata != null && _categoriaSelezionata.SottoCategorie.Count > 0)
                {
                    SottoCategorie.Clear();
                    foreach (var s in _categoriaSelezionata.SottoCategorie)
                        SottoCategorie.Add(s);

                    MostraSottoCategoria = true;
                }
            }
        }

        private bool _mostraSottoCategoria;
        public bool MostraSottoCategoria
        {
            get => _mostraSottoCategoria;
            set => SetProperty(ref _mostraSottoCategoria, value);
        }

        private Prodotto _prodottoSelezionato;
        public Prodotto ProdottoSelezionato
        {
            get => _prodottoSelezionato;
            set => SetProperty(ref _prodottoSelezionato, value);
        }

        /// <summary>
        /// Runs synchronously on the caller's thread. It returns products whose Categorie id list
        /// contains the selected category's Id, sorted by Nome. With no selection it returns early
        /// and leaves Prodotti as it was.
        /// </summary>
        public void RicercaProdotti()
        {
            if (CategoriaSelezionata == null)
                return;

            var prods =
                Engine.Instance.LiteDb
                    .GetCollection<Prodotto>()
                    .Find(x => x.Categorie.Contains(CategoriaSelezionata.Id))
                    .OrderBy(x => x.Nome)
                    .ToList();

            // Clearing first means the list shows only the current category, with one change
            // notification per added product.
            Prodotti.Clear();

            foreach (var p in prods)
                Prodotti.Add(p);
        }

        public ICommand ChiudiSottoCategoria { get; set; }
        public ICommand RicercaRapida { get; set; }
        /// <summary>
        /// Splits Testo on spaces, dropping empty pieces, and ANDs one Nome-contains condition per
        /// word. For example, "pizza bianca" requires both words in Nome. A null or blank Testo
        /// adds no conditions, so the True seed matches every product. The query runs on a
        /// background task and the collection is changed on the main thread. Any exception is
        /// caught, so Prodotti stays unchanged.
        /// </summary>
        public void ExecuteRicercaRapida()
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    var predicate = PredicateBuilder.True<Prodotto>();

                    foreach (var parola in (Testo ?? "").Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
                    {
                        // Each lambda captures the current parola, because a foreach variable is a
                        // fresh variable on every iteration.
                        predicate = predicate.And(x => x.Nome.Contains(parola));
                    }

                    var prodotti =
                                Engine.Instance.LiteDb
                                    .GetCollection<Prodotto>()
                                    .Find(predicate)
                                    .OrderBy(x => x.Nome)
                                    .ToList();

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Prodotti.Clear();

                        // When nothing matches, the list is left empty after Clear and AddRange is
                        // skipped.
                        if (prodotti.Count() > 0)
                        {
                            Prodotti.AddRange(prodotti, NotifyCollectionChangedAction.Add);
                        }
                    });


                }
                catch (Exception) { }

            });
        }

        public ICommand RicercaPreferiti { get; set; }
        /// <summary>
        /// Same background-query and main-thread update pattern as the quick search, filtered on
        /// UsaComePreferito being true.
        /// </summary>
        public void ExecuteRicercaPreferiti()
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    var prodotti =
                                Engine.Instance.LiteDb
                                    .GetCollection<Prodotto>()
                                    .Find(x => x.UsaComePreferito == true)
                                    .OrderBy(x => x.Nome)
                                    .ToList();

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Prodotti.Clear();

                        if (prodotti.Count() > 0)
                        {
                            Prodotti.AddRange(prodotti, NotifyCollectionChangedAction.Add);
                        }
                    });


                }
                catch (Exception) { }

            });
        }

        public ICommand SelezionaProdotto { get; set; }
        /// <summary>
        /// VaiARiga reads ProdottoSelezionato, so the product is stored before the call.
        /// </summary>
        public void ExecuteSelezionaProdotto(Prodotto parameter)
        {
            ProdottoSelezionato = parameter;
            VaiARiga();
        }
        /// <summary>
        /// Declared async void, so callers never wait for it. The _isbusy flag drops repeat calls
        /// until the page has been pushed. The short delay yields before the synchronous LiteDb
        /// queries below run on the calling thread, which gives the loading indicator a chance to
        /// appear.
        /// </summary>
        public async void VaiARiga()
        {
            if (_isbusy)
                return;

            _isbusy = true;

            UserDialogs.Instance.ShowLoading();
            await Task.Delay(100);

            if (ProdottoSelezionato == null)
            {
                UserDialogs.Instance.HideLoading();
                _isbusy = false;
                return;
            }

            var page = new RegistaRigaVenditaPage();

            // Ingredients linked to the product through the association table become the Meno
            // list, the ingredients a customer can remove.
            var assoc = Engine.Instance.LiteDb.GetCollection<AssociazioneIngredienteProdotto>().Find(x => x.IdProdotto == ProdottoSelezionato.Id).ToList();
            var ids = assoc.Select(x => x.IdIngrediente).ToList();
            var ingredienti = Engine.Instance.LiteDb.GetCollection<Ingrediente>().Find(x => ids.Contains(x.Id)).ToList();

            // The doughs linked to the product are looked up the same way, from association ids to
            // Impasto records.
            var assoc_i = Engine.Instance.LiteDb.GetCollection<AssociazioneImpastoProdotto>().Find(x => x.IdProdotto == ProdottoSelezionato.Id).ToList();
            var ids_i = assoc_i.Select(x => x.IdImpasto).ToList();
            var impasti = Engine.Instance.LiteDb.GetCollection<Impasto>().Find(x => ids_i.Contains(x.Id)).ToList();

            var opzioni = new List<OpzioneProdottoViewModel>();

            // For each linked option, its OpzioneProdotto record and all its values are loaded. An
            // association whose option record is missing is skipped.
            var assoc_op = Engine.Instance.LiteDb.GetCollection<AssociazioneOpzioneProdotto>().Find(x => x.IdProdotto == ProdottoSelezionato.Id).ToList();
            foreach (var item in assoc_op)
            {
                var opzione = Engine.Instance.LiteDb.GetCollection<OpzioneProdotto>().FindById(item.IdOpzione);
                var valori = Engine.Instance.LiteDb.GetCollection<OpzioneProdottoValore>().Find(x => x.IdOpzione == item.IdOpzione).ToList();

                if (opzione == null || valori == null)
                    continue;

                var opzione_dto = new OpzioneProdottoViewModel();
                opzione_dto.Id = item.IdOpzione;
                opzione_dto.Nome = opzione.Nome;

                valori.ForEach(x => opzione_dto.Valori.Add(new SelectableData<OpzioneProdottoValore>(x)));

                opzioni.Add(opzione_dto);
            }

            // The new page view model receives this base view model as its constructor argument.
            var vm = new RegistraRigaVenditaAsportoPageViewModel(this);
            vm.Prodotto = ProdottoSelezionato;
            vm.Impasti = new ObservableCollection<SelectableData<Impasto>>(impasti.Select(x => new SelectableData<Impasto>(x)));
            vm.Opzioni = new ObservableCollection<OpzioneProdottoViewModel>(opzioni);
            vm.Meno = new List<SelectableData<Ingrediente>>(ingredienti.Select(x => new SelectableData<Ingrediente>(x)));
            vm.Piu = new List<SelectableData<Ingrediente>>();

            // Piu collects the ingredients that can be added: those in any of the product's
            // categories, plus those with an empty Categorie list. They are deduplicated by Id, so
            // with product categories 3 and 5 an ingredient tagged with both appears once. Sorting
            // is by Nome within each category pass, so the list is grouped by category order and
            // is not sorted alphabetically overall.
            foreach (var id_categoria in ProdottoSelezionato.Categorie)
            {
                foreach (var ingrediente in Engine.Instance.LiteDb.GetCollection<Ingrediente>().Find(x => x.Categorie.Contains(id_categoria) || x.Categorie.Count == 0).OrderBy(x => x.Nome))
                {
                    if (vm.Piu.Where(x => x.Data.Id == ingrediente.Id).Count() == 0)
                    {
                        vm.Piu.Add(new SelectableData<Ingrediente>(ingrediente));
                    }
                }
            }

            page.BindingContext = vm;

            // The loading indicator is hidden and _isbusy is cleared only after navigation
            // finishes.
            await Application.Current.MainPage.Navigation.PushAsync(page);

            UserDialogs.Instance.HideLoading();
            _isbusy = false;
        }

        private ICommand _elimina;

        public ICommand Modifica { get; set; }

        /// <summary>
        /// Rebuilds the same lists as VaiARiga for an existing row, reloading the product from
        /// riga.IdProdotto, and then marks the row's stored choices as selected. Reentry is guarded
        /// by the global App.IsBusy flag.
        /// </summary>
        private void ExecuteModifica(RigaVendita riga)
        {
            if (App.IsBusy)
                return;

            App.IsBusy = true;

            ProdottoSelezionato = Engine.Instance.LiteDb.GetCollection<Prodotto>().FindById(riga.IdProdotto);

            var assoc = Engine.Instance.LiteDb.GetCollection<AssociazioneIngredienteProdotto>().Find(x => x.IdProdotto == ProdottoSelezionato.Id).ToList();
            var ids = assoc.Select(x => x.IdIngrediente).ToList();
            var ingredienti = Engine.Instance.LiteDb.GetCollection<Ingrediente>().Find(x => ids.Contains(x.Id)).ToList();

            var assoc_i = Engine.Instance.LiteDb.GetCollection<AssociazioneImpastoProdotto>().Find(x => x.IdProdotto == ProdottoSelezionato.Id).ToList();
            var ids_i = assoc_i.Select(x => x.IdImpasto).ToList();
            var impasti = Engine.Instance.LiteDb.GetCollection<Impasto>().Find(x => ids_i.Contains(x.Id)).ToList();

            var opzioni = new List<OpzioneProdottoViewModel>();

            var assoc_op = Engine.Instance.LiteDb.GetCollection<AssociazioneOpzioneProdotto>().Find(x => x.IdProdotto == ProdottoSelezionato.Id).ToList();
            foreach (var item in assoc_op)
            {
                var opzione = Engine.Instance.LiteDb.GetCollection<OpzioneProdotto>().FindById(item.IdOpzione);
                var valori = Engine.Instance.LiteDb.GetCollection<OpzioneProdottoValore>().Find(x => x.IdOpzione == item.IdOpzione).ToList();


                // Unlike VaiARiga, there is no skip for a missing option record here, so
                // opzione.Nome is read directly.
                var opzione_dto = new OpzioneProdottoViewModel();
                opzione_dto.Id = item.IdOpzione;
                opzione_dto.Nome = opzione.Nome;
                foreach (var valore in valori)
                {
                    var valore_dto = new SelectableData<OpzioneProdottoValore>(valore);
                    // A value is pre-selected when the row's Opzione list holds an entry with the
                    // same option id and value id.
                    if (riga.Opzione.Where(x => x.IdOpzione == valore.IdOpzione && x.IdValore == valore.Id).Any())
                    {
                        valore_dto.IsSelected = true;
                    }
                    opzione_dto.Valori.Add(valore_dto);
                }

                opzioni.Add(opzione_dto);
            }

            var page = new RegistaRigaVenditaPage();
            var vm = new RegistraRigaVenditaAsportoPageViewModel(this);
            // The row's Uscita is copied onto the editor; VaiARiga sets no Uscita for a new row.
            vm.Uscita = riga.Uscita;
            vm.Prodotto = ProdottoSelezionato;
            vm.Impasti = new ObservableCollection<SelectableData<Impasto>>(impasti.Select(x => new SelectableData<Impasto>(x)));
            vm.Opzioni = new ObservableCollection<OpzioneProdottoViewModel>(opzioni);

            vm.Meno = new List<SelectableData<Ingrediente>>(ingredienti.Select(x => new SelectableData<Ingrediente>(x)));
            vm.Piu = new List<SelectableData<Ingrediente>>();

            foreach (var id_categoria in ProdottoSelezionato.Categorie)
            {
                foreach (var ingrediente in Engine.Instance.LiteDb.GetCollection<Ingrediente>().Find(x => x.Categorie.Contains(id_categoria) || x.Categorie.Count == 0).OrderBy(x => x.Nome))
                {
                    if (vm.Piu.Where(x => x.Data.Id == ingrediente.Id).Count() == 0)
                    {
                        vm.Piu.Add(new SelectableData<Ingrediente>(ingrediente));
                    }
                }
            }

            // The dough whose Id matches the row's IdImpasto is marked as selected.
            if (riga.Impasto != null)
            {
                vm.Impasti.Where(x => x.Data.Id == riga.Impasto.IdImpasto).FirstOrDefault().IsSelected = true;

            }

            // Each removed and added ingredient stored on the row is matched by IdIngrediente
            // against the Meno and Piu lists and marked as selected.
            foreach (var item in riga.MenoIngrediente)
            {
                vm.Meno.Where(x => x.Data.Id == item.IdIngrediente).FirstOrDefault().IsSelected = true;
            }

            foreach (var item in riga.PiuIngrediente)
            {
                vm.Piu.Where(x => x.Data.Id == item.IdIngrediente).FirstOrDefault().IsSelected = true;
            }

            // The remaining row fields, including its Id, are copied onto the editor view model
            // before the page is bound.
            vm.Bicchiere = riga.Bicchiere;
            vm.AlTavolo = riga.AlTavolo;
            vm.Quantita = riga.Quantita;
            vm.Id = riga.Id;
            vm.Nota = riga.Nota;
            vm.Baby = riga.Baby;
            page.BindingContext = vm;

            // PushAsync is not awaited, so this method returns before navigation completes.
            Application.Current.MainPage.Navigation.PushAsync(page);
        }

        public ICommand Elimina
        {
            get => _elimina ?? (_elimina = new Command<RigaVendita>(ExecuteElimina));
        }
        /// <summary>
        /// The row is removed from the singleton order's Dettaglio only when the user picks
        /// CONFERMA; ANNULLA leaves the order as it is.
        /// </summary>
        private async void ExecuteElimina(RigaVendita riga)
        {
            if (await UserDialogs.Instance.ConfirmAsync("CONFERMI LA CANCELLAZIONE DEL PRODOTTO?", "", "CONFERMA", "ANNULLA"))
            {
                PresaComandaAsporto.Instance.Dettaglio.Remove(riga);
            }
        }

        /// <summary>
        /// Loads top-level categories (IdPadre null), ordered by Numero and then by Nome, on a
        /// background task, and adds them on the main thread.
        /// </summary>
        public void Init()
        {
            Task.Factory.StartNew(() =>
            {
                foreach (var c in Engine.Instance.LiteDb
                    .GetCollection<Categoria>()
                    .Find(x => x.IdPadre == null).OrderBy(x => x.Numero).ThenBy(x => x.Nome).ToList())
                {
                    // Each category is posted to the main thread separately, because Categorie is
                    // bound to the UI.
                    Device.BeginInvokeOnMainThread(() => Categorie.Add(c));
                }
            });
        }

        public ICommand CambiaUscita { get; set; }

        public ICommand AggiungiProdotto { get; set; }

        /// <summary>
        /// Adds the product to the order right away, without opening the row-entry page.
        /// </summary>
        public void ExecuteAggiungiProdotto(Prodotto parameter)
        {
            ProdottoSelezionato = parameter;
            AggiungiProdottoRapido();
        }

        /// <summary>
        /// Has no _isbusy guard. The RigaVendita() call builds the row from this view model, which
        /// gets Uscita 1 and is appended to Comanda.Dettaglio. With no selected product, it only
        /// hides the loading indicator.
        /// </summary>
        public async void AggiungiProdottoRapido()
        {
            UserDialogs.Instance.ShowLoading();
            await Task.Delay(100);

            if (ProdottoSelezionato == null)
            {
                UserDialogs.Instance.HideLoading();
                return;
            }

            var riga = this.RigaVendita();
            riga.Uscita = 1;
            Comanda.Dettaglio.Add(riga);
            UserDialogs.Instance.HideLoading();
        }
    }
}
