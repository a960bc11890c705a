/*
 * Runs the table-ordering screen. Init loads the root categories, choosing a category lists its
 * products, and a text search or the favourites filter can replace that list. Picking a product
 * opens the line editor, or adds an order line directly to the shared order without the editor.
 * The commands first store the product in ProdottoSelezionato, and VaiARiga, ExecuteModifica and
 * AggiungiProdottoRapido then read it from there. Comanda is the single PresaComanda.Instance, so
 * this screen and the line editor work on the same order, and Uscita holds the course that new
 * lines are given.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Input;

using Xamarin.Forms;

using Xamarin.CommunityToolkit.ObjectModel;

using Acr.UserDialogs;


using Zennebex.Servizio.Infrastructure;

using Zennebex.Cassa.Domain;

using pririto.Views;
using pririto.Models;

namespace pririto.ViewModel
{
    public class VenditaTavoloBaseViewModel : ViewModelBase
    {
        #region properties

        /// <summary>
        /// Re-entry guard used only by VaiARiga. ExecuteModifica uses App.IsBusy instead.
        /// </summary>
        bool _isbusy;

        /// <summary>
        /// Init fills Categorie with the root categories only. SottoCategorie is refilled from the
        /// children of whichever category is selected.
        /// </summary>
        public ObservableCollection<Categoria> Categorie { get; set; } = new ObservableCollection<Categoria>();
        public ObservableCollection<Categoria> SottoCategorie { get; set; } = new ObservableCollection<Categoria>();

        /// <summary>
        /// A range collection, so search results can be inserted with one AddRange call instead of
        /// one notification per product.
        /// </summary>
        public ObservableRangeCollection<Prodotto> Prodotti { get; set; } = new ObservableRangeCollection<Prodotto>();

        PresaComanda _comanda;
        /// <summary>
        /// The constructor sets this to PresaComanda.Instance. Quick adds go through it, and
        /// ExecuteElimina removes from the same instance.
        /// </summary>
        public PresaComanda Comanda
        {
            get
            {
                return _comanda;
            }
            set
            {
                SetProperty(ref _comanda, value);
            }
        }

        bool _mostraAttendiSegueUscita;
        public bool MostraAttendiSegueUscita
        {
            get
            {
                return _mostraAttendiSegueUscita;
            }
            set
            {
                SetProperty(ref _mostraAttendiSegueUscita, value);
            }
        }

        string _testo;
        /// <summary>
        /// Search text read by ExecuteRicercaRapida. It is split on spaces and each word must
        /// appear in the product name.
        /// </summary>
        public string Testo
        {
            get
            {
                return _testo;
            }
            set
            {
                SetProperty(ref _testo, value);
            }
        }

        int _uscita;
        /// <summary>
        /// The course number given to quickly added lines. It starts at 1 and changes through
        /// CambiaUscita.
        /// </summary>
        public int Uscita
        {
            get
            {
                return _uscita;
            }
            set
            {
                SetProperty(ref _uscita, value);
            }
        }

        Categoria _categoriaSelezionata;
        public Categoria CategoriaSelezionata
        {
            get
            {
                return _categoriaSelezionata;
            }
            // The product list is refreshed on every assignment. The sub-category panel opens only
            // when the new category has children. Otherwise SottoCategorie and
            // MostraSottoCategoria keep their previous values. Assigning null leaves Prodotti
            // unchanged, because RicercaProdotti returns early.
            set
            {
                SetProperty(ref _categoriaSelezionata, value);

                RicercaProdotti();

                if(_categoriaSelezionata != null && _categoriaSelezionata.SottoCategorie.Count > 0)
                {
                    SottoCategorie.Clear();
                    foreach(var sc in _categoriaSelezionata.SottoCategorie)
                    {
                        SottoCategorie.Add(sc);
                    }

                    MostraSottoCategoria = true;
                }
            }
        }

        bool _mostraSottoCategoria;
        /// <summary>
        /// Set true by the CategoriaSelezionata setter and set false only by the
        /// ChiudiSottoCategoria command.
        /// </summary>
        public bool MostraSottoCategoria
        {
            get
            {
                return _mostraSottoCategoria;
            }
            set
            {
                SetProperty(ref _mostraSottoCategoria, value);
            }
        }

        Prodotto _prodottoSelezionato;
        /// <summary>
        /// Written by SelezionaProdotto, AggiungiProdotto and Modifica just before they act on it.
        /// </summary>
        public Prodotto ProdottoSelezionato
        {
            get
            {
                return _prodottoSelezionato;
            }
            set
            {
                SetProperty(ref _prodottoSelezionato, value);
            }
        }


        #endregion

        #region methods

        /// <summary>
        /// Wires every command to its handler. Elimina is the exception: its getter builds it
        /// lazily.
        /// </summary>
        public VenditaTavoloBaseViewModel()
            : base()
        {
            Comanda = PresaComanda.Instance;

            SelezionaProdotto = CommandFactory.Create<Prodotto>(ExecuteSelezionaProdotto);

            RicercaRapida = CommandFactory.Create(ExecuteRicercaRapida);
            RicercaPreferiti = CommandFactory.Create(ExecuteRicercaPreferiti);

            Modifica = CommandFactory.Create<RigaVendita>(ExecuteModifica);
            AggiungiProdotto = CommandFactory.Create<Prodotto>(ExecuteAggiungiProdotto);

            // Convert.ToInt32 takes a boxed number or a numeric string from the binding. For
            // example, a CommandParameter of "2" sets Uscita to 2, and a null parameter gives 0.
            CambiaUscita = CommandFactory.Create<object>((args) =>
            {
                this.Uscita = Convert.ToInt32(args);
            });

            ChiudiSottoCategoria = CommandFactory.Create(() =>
            {
                MostraSottoCategoria = false;
            });


            // Every new screen starts on the first course.
            Uscita = 1;
        }

        /// <summary>
        /// Runs synchronously on the caller's thread, which is the property setter. It keeps
        /// products whose Categorie id list contains the selected category's Id, sorted by Nome.
        /// </summary>
        public void RicercaProdotti()
        {
            if (CategoriaSelezionata == null)
                return;

            var prodotti = Engine.Instance.LiteDb.GetCollection<Prodotto>().Find(x => x.Categorie.Contains(CategoriaSelezionata.Id)).OrderBy(x => x.Nome).ToList();

            Prodotti.Clear();
            foreach (var p in prodotti)
            {
                Prodotti.Add(p);
            }
        }

        public ICommand ChiudiSottoCategoria { get; set; }

        public ICommand RicercaRapida { get; set; }

        /// <summary>
        /// The query runs on a background task so typing does not block the UI. The words are
        /// combined with AND. For example, "pizza marg" keeps only products whose Nome contains
        /// both "pizza" and "marg". Empty or null text leaves the always-true predicate, so every
        /// product is returned. If the query throws, the task ends without touching Prodotti.
        /// </summary>
        public void ExecuteRicercaRapida()
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    var filtro = PredicateBuilder.True<Prodotto>();
                    string[] testi = (Testo ?? "").Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    foreach (var parola in testi)
                    {
                        // Since C# 5 each foreach iteration has its own parola, so every predicate
                        // keeps its own word rather than the last one.
                        filtro = filtro.And(x => x.Nome.Contains(parola));
                    }

                    // Sorting happens in memory after ToList, on the materialised results.
                    var risultati = Engine.Instance.LiteDb.GetCollection<Prodotto>().Find(filtro).ToList().OrderBy(x => x.Nome).ToList();

                    // Prodotti is bound to the view, so it is changed only on the main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // The list is cleared even when nothing matches, so a search with no hits
                        // shows an empty list rather than the old results.
                        Prodotti.Clear();
                        if (risultati.Count() > 0)
                        {
                            Prodotti.AddRange(risultati, NotifyCollectionChangedAction.Add);
                        }
                    });
                }
                catch (Exception)
                {
                }
            });
        }

        public ICommand RicercaPreferiti { get; set; }

        /// <summary>
        /// Same pattern as the quick search, but it keeps products flagged UsaComePreferito, sorted
        /// by Nome.
        /// </summary>
        public void ExecuteRicercaPreferiti()
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    var risultati = Engine.Instance.LiteDb.GetCollection<Prodotto>().Find(x => x.UsaComePreferito).ToList().OrderBy(x => x.Nome).ToList();

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Prodotti.Clear();
                        if (risultati.Count() > 0)
                        {
                            Prodotti.AddRange(risultati, NotifyCollectionChangedAction.Add);
                        }
                    });
                }
                catch (Exception)
                {
                }
            });
        }

        public ICommand SelezionaProdotto { get; set; }

        public void ExecuteSelezionaProdotto(Prodotto parameter)
        {
            ProdottoSelezionato = parameter;

            VaiARiga();
        }

        /// <summary>
        /// async void so a command can fire it. _isbusy stops a second tap from building and
        /// pushing another editor while the first is still loading. The 100 ms delay yields so the
        /// loading dialog can appear before the synchronous database reads below. With no selected
        /// product, the method hides the dialog and clears the flag.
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

            RegistaRigaVenditaPage page = new RegistaRigaVenditaPage();

            // Ingredients are found in two steps: first the ingredient ids linked to the product,
            // then their records. They become Meno, the list of ingredients that can be removed.
            var idsIngrediente = Engine.Instance.LiteDb.GetCollection<AssociazioneIngredienteProdotto>().Find(x => x.IdProdotto == ProdottoSelezionato.Id).Select(x => x.IdIngrediente).ToList();
            var ingredienti = Engine.Instance.LiteDb.GetCollection<Ingrediente>().Find(x => idsIngrediente.Contains(x.Id)).ToList();

            var ingredienti_impasto = Engine.Instance.LiteDb.GetCollection<AssociazioneImpastoProdotto>().Find(x => x.IdProdotto == ProdottoSelezionato.Id).ToList();
            var idsImpasto = ingredienti_impasto.Select(x => x.IdImpasto).ToList();
            var impasti = Engine.Instance.LiteDb.GetCollection<Impasto>().Find(x => idsImpasto.Contains(x.Id)).ToList();

            // Each option linked to the product becomes one editor entry holding all of its
            // values, all unselected. A link whose option record is not found is skipped.
            var opzioni_dto = new List<OpzioneProdottoViewModel>();
            foreach (var assoc in Engine.Instance.LiteDb.GetCollection<AssociazioneOpzioneProdotto>().Find(x => x.IdProdotto == ProdottoSelezionato.Id).ToList())
            {
                var opzione = Engine.Instance.LiteDb.GetCollection<OpzioneProdotto>().FindById(assoc.IdOpzione);
                var valori = Engine.Instance.LiteDb.GetCollection<OpzioneProdottoValore>().Find(x => x.IdOpzione == assoc.IdOpzione).ToList();

                if (opzione != null && valori != null)
                {
                    OpzioneProdottoViewModel opzione_dto = new OpzioneProdottoViewModel();

                    opzione_dto.Id = assoc.IdOpzione;
                    opzione_dto.Nome = opzione.Nome;
                    valori.ForEach(x =>
                    {
                        opzione_dto.Valori.Add(new SelectableData<OpzioneProdottoValore>(x));
                    });

                    opzioni_dto.Add(opzione_dto);
                }
            }

            RegistraRigaVenditaTavoloPageViewModel vm = new RegistraRigaVenditaTavoloPageViewModel(this);
            vm.Prodotto = ProdottoSelezionato;
            vm.Impasti = new ObservableCollection<SelectableData<Impasto>>(impasti.Select(x => new SelectableData<Impasto>(x)));
            vm.Opzioni = new ObservableCollection<OpzioneProdottoViewModel>(opzioni_dto);
            vm.Meno = ingredienti.Select(x => new SelectableData<Ingrediente>(x)).ToList();
            vm.Piu = new List<SelectableData<Ingrediente>>();
            // Piu collects the ingredients that can be added: for each of the product's
            // categories, those tagged with that category plus those with no categories at all.
            // Duplicates are dropped by Id. For example, with categories 3 and 5, an untagged
            // ingredient matches in both passes but is listed once. The resulting order is
            // category by category, and by name within each category.
            foreach (var id_categoria in ProdottoSelezionato.Categorie)
            {
                var ings = Engine.Instance.LiteDb.GetCollection<Ingrediente>().Find(x => x.Categorie.Contains(id_categoria) || x.Categorie.Count == 0).OrderBy(x => x.Nome);
                foreach (var ingrediente in ings)
                {
                    //Verifica di non averlo già inserito
                    if (vm.Piu.Where(x => x.Data.Id == ingrediente.Id).Count() == 0)
                    {
                        vm.Piu.Add(new SelectableData<Ingrediente>(ingrediente));
                    }
                }
            }

            page.BindingContext = vm;
            // The loading dialog and the guard are released only after navigation has completed.
            await Application.Current.MainPage.Navigation.PushAsync(page);

            UserDialogs.Instance.HideLoading();

            _isbusy = false;
        }

        public ICommand Modifica { get; set; }

        /// <summary>
        /// Rebuilds the same editor as VaiARiga, but pre-filled from an existing order line.
        /// App.IsBusy is checked and set here as the re-entry guard.
        /// </summary>
        private void ExecuteModifica(RigaVendita riga)
        {
            if (App.IsBusy)
                return;

            App.IsBusy = true;

            // The product is reloaded from the database by the line's IdProdotto, so the editor
            // shows the current product data.
            ProdottoSelezionato = Engine.Instance.LiteDb.GetCollection<Prodotto>().FindById(riga.IdProdotto);

            var idsIngrediente = Engine.Instance.LiteDb.GetCollection<AssociazioneIngredienteProdotto>().Find(x => x.IdProdotto == ProdottoSelezionato.Id).Select(x => x.IdIngrediente).ToList();
            var ingredienti = Engine.Instance.LiteDb.GetCollection<Ingrediente>().Find(x => idsIngrediente.Contains(x.Id)).ToList();

            var ingredienti_impasto = Engine.Instance.LiteDb.GetCollection<AssociazioneImpastoProdotto>().Find(x => x.IdProdotto == ProdottoSelezionato.Id).ToList();
            var idsImpasto = ingredienti_impasto.Select(x => x.IdImpasto).ToList();
            var impasti = Engine.Instance.LiteDb.GetCollection<Impasto>().Find(x => idsImpasto.Contains(x.Id)).ToList();

            var opzioni_dto = new List<OpzioneProdottoViewModel>();
            foreach (var assoc in Engine.Instance.LiteDb.GetCollection<AssociazioneOpzioneProdotto>().Find(x => x.IdProdotto == ProdottoSelezionato.Id).ToList())
            {
                var opzione = Engine.Instance.LiteDb.GetCollection<OpzioneProdotto>().FindById(assoc.IdOpzione);
                var valori = Engine.Instance.LiteDb.GetCollection<OpzioneProdottoValore>().Find(x => x.IdOpzione == assoc.IdOpzione).ToList();
                // An option whose record is missing is left out of the editor, as in VaiARiga.
                if (opzione == null)
                    continue;

                OpzioneProdottoViewModel opzione_dto = new OpzioneProdottoViewModel();

                opzione_dto.Id = assoc.IdOpzione;
                opzione_dto.Nome = opzione.Nome;
                foreach (var valore in valori)
                {
                    SelectableData<OpzioneProdottoValore> voce = new SelectableData<OpzioneProdottoValore>(valore);
                    // A value starts selected when the line already has an option entry with the
                    // same option id and value id.
                    if (riga.Opzione.Where(x => x.IdOpzione == valore.IdOpzione && x.IdValore == valore.Id).Any())
                    {
                        voce.IsSelected = true;
                    }

                    opzione_dto.Valori.Add(voce);
                }
                opzioni_dto.Add(opzione_dto);
            }

            RegistaRigaVenditaPage page = new RegistaRigaVenditaPage();
            RegistraRigaVenditaTavoloPageViewModel vm = new RegistraRigaVenditaTavoloPageViewModel(this);
            // Unlike VaiARiga, the editor keeps the line's own course rather than the screen's
            // current Uscita.
            vm.Uscita = riga.Uscita;
            vm.Prodotto = ProdottoSelezionato;
            vm.Impasti = new ObservableCollection<SelectableData<Impasto>>(impasti.Select(x => new SelectableData<Impasto>(x)));
            vm.Opzioni = new ObservableCollection<OpzioneProdottoViewModel>(opzioni_dto);
            vm.Meno = ingredienti.Select(x => new SelectableData<Ingrediente>(x)).ToList();
            vm.Piu = new List<SelectableData<Ingrediente>>();

            foreach (var id_categoria in ProdottoSelezionato.Categorie)
            {
                var ings = Engine.Instance.LiteDb.GetCollection<Ingrediente>().Find(x => x.Categorie.Contains(id_categoria) || x.Categorie.Count == 0).OrderBy(x => x.Nome);
                foreach (var ingrediente in ings)
                {
                    //Verifica di non averlo già inserito
                    if (vm.Piu.Where(x => x.Data.Id == ingrediente.Id).Count() == 0)
                    {
                        vm.Piu.Add(new SelectableData<Ingrediente>(ingrediente));
                    }
                }
            }

            // The line's dough, removed ingredients and added ingredients are ticked by matching
            // their ids against the lists just built.
            if (riga.Impasto != null)
            {
                vm.Impasti.Where(x => x.Data.Id == riga.Impasto.IdImpasto).FirstOrDefault().IsSelected = true;
            }

            foreach (var item in riga.MenoIngrediente)
            {
                vm.Meno.Where(x => x.Data.Id == item.IdIngrediente).FirstOrDefault().IsSelected = true;
            }
            foreach (var item in riga.PiuIngrediente)
            {
                vm.Piu.Where(x => x.Data.Id == item.IdIngrediente).FirstOrDefault().IsSelected = true;
            }

            vm.Bicchiere = riga.Bicchiere;
            vm.AlTavolo = riga.AlTavolo;
            vm.Quantita = riga.Quantita;
            // Copying Id ties the editor to this existing line rather than to a new one.
            vm.Id = riga.Id;
            vm.Nota = riga.Nota;
            vm.Baby = riga.Baby;

            page.BindingContext = vm;

            Application.Current.MainPage.Navigation.PushAsync(page);
        }

        ICommand _elimina;
        public ICommand Elimina
        {
            // Created on first read, with Xamarin.Forms Command rather than CommandFactory like
            // the other commands.
            get { return _elimina ?? (_elimina = new Command<RigaVendita>(ExecuteElimina)); }
        }

        /// <summary>
        /// The line is removed only after the user confirms. It is taken from the shared
        /// PresaComanda.Instance detail list.
        /// </summary>
        private async void ExecuteElimina(RigaVendita riga)
        {
            if (await UserDialogs.Instance.ConfirmAsync("CONFERMI LA CANCELLAZIONE DEL PRODOTTO?", "", "CONFERMA", "ANNULLA"))
            {
                PresaComanda.Instance.Dettaglio.Remove(riga);
            }
        }

        /// <summary>
        /// Root categories are those with no IdPadre, ordered by Numero and then by Nome. Categorie
        /// is not cleared first, so each call appends another full set.
        /// </summary>
        public void Init()
        {
            Task.Factory.StartNew(() =>
            {
                foreach (var categoria in Engine.Instance.LiteDb.GetCollection<Categoria>().Find(x => x.IdPadre == null).OrderBy(x => x.Numero).ThenBy(x => x.Nome).ToList())
                {
                    // Each addition is dispatched to the main thread separately. The per-iteration
                    // loop variable makes each dispatched action add its own category, even if it
                    // runs after the loop has moved on.
                    Device.BeginInvokeOnMainThread(() => Categorie.Add(categoria));
                }
            });
        }

        public ICommand CambiaUscita { get; set; }

        public ICommand AggiungiProdotto { get; set; }

        /// <summary>
        /// The quick-add path: it stores the product and adds a line straight to the order without
        /// opening the editor.
        /// </summary>
        public void ExecuteAggiungiProdotto(Prodotto parameter)
        {
            ProdottoSelezionato = parameter;

            AggiungiProdottoRapido();
        }

        /// <summary>
        /// Unlike VaiARiga, there is no busy guard here. The same 100 ms yield lets the loading
        /// dialog render first.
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

            // The line's course is set from Uscita, and Uscita is also passed to Dettaglio.Add
            // together with the line.
            var riga = this.RigaVendita();
            riga.Uscita = Uscita;

            Comanda.Dettaglio.Add(riga, Uscita);
            UserDialogs.Instance.HideLoading();
        }
        #endregion
    }
}
