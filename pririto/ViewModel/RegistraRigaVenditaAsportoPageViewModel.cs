/*
 * Holds the editing state for one takeaway sale line: product, quantity, exit number, note, flags
 * for glass, at table, baby and half portion, and the ingredient, dough and option lists. Most
 * toggle commands also close the option menu through MostraMenu. Conferma turns the state into a
 * row with RigaVendita and adds it to PresaComandaAsporto.Instance.Dettaglio, which is shared, so
 * the row outlives this view model. It then pops the page. The ingredient and option lists are not
 * filled here; whoever creates the view model must assign them.
 */
using Acr.UserDialogs;
using pririto.Models;
using pririto.Views;
using Zennebex.Cassa.Domain;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace pririto.ViewModel
{
    public class RegistraRigaVenditaAsportoPageViewModel : ObservableObject
    {
        #region Constructors
        public RegistraRigaVenditaAsportoPageViewModel(VenditaAsportoBaseViewModel parent)
        {
            // Parent is set before the commands are created, so it is available from the first
            // binding.
            Parent = parent;

            // Only "bicchiere" sets the flag. Any other parameter, null included, clears it.
            UsaComeBicchiere = CommandFactory.Create<string>((string parametro) =>
            {
                if (parametro == "bicchiere")
                {
                    Bicchiere = true;
                    return;
                }

                Bicchiere = false;
                return;
            });

            UsaAlTavolo = CommandFactory.Create(() =>
            {
                // Flips AlTavolo and closes the menu, as most option commands below also do.
                AlTavolo = !AlTavolo;
                MostraMenu = false;
            });

            AggiungiIngrediente = CommandFactory.Create(async () =>
            {
                // If AggiungiIngredientePage is already on the modal stack the tap is ignored, so
                // a double tap cannot open two copies.
                if (Application.Current.MainPage.Navigation.ModalStack.Any(page => page.GetType() == typeof(AggiungiIngredientePage)))
                {
                    return;
                }

                // The same Piu list instance is handed to the ingredient page view model.
                var viewModel = new AggiungiIngredientePageViewModel(Piu);
                var page = new AggiungiIngredientePage
                {
                    BindingContext = viewModel
                };

                await Application.Current.MainPage.Navigation.PushModalAsync(page);

                // The menu is closed only after the modal push completes.
                MostraMenu = false;
            });

            // There is no upper limit; each tap adds 1 to the decimal quantity.
            AumentaQuantita = CommandFactory.Create(() => Quantita++);

            // Quantity never drops below 1 through this command: at 1 the tap is ignored, and at 3
            // it becomes 2.
            DiminuisciQuantita = CommandFactory.Create(() =>
            {
                if (Quantita == 1)
                {
                    return;
                }

                Quantita--;
            });

            VisualizzaMenu = CommandFactory.Create(() => MostraMenu = !MostraMenu);

            AggiungiNota = CommandFactory.Create(async () =>
            {
                // If the prompt is cancelled Nota keeps its previous value. The menu is closed
                // either way.
                var prompt = await UserDialogs.Instance.PromptAsync("Nota prodotto", "", "CONFERMA", "ANNULLA", "", InputType.Default);
                if (prompt.Ok)
                {
                    Nota = prompt.Value;
                }

                MostraMenu = false;
            });

            CambiaUscita = CommandFactory.Create<object>((object args) =>
            {
                // Convert.ToInt32 accepts a boxed number or a numeric string, so "2" gives 2 and
                // null gives 0. A non-numeric string throws.
                Uscita = Convert.ToInt32(args);
            });

            UsaComeBaby = CommandFactory.Create(() =>
            {
                Baby = !Baby;
                MostraMenu = false;
            });

            ModificaMezzaPorzione = CommandFactory.Create(() =>
            {
                MezzaPorzione = !MezzaPorzione;
                MostraMenu = false;
            });

            Chiudi = CommandFactory.Create(() =>
            {
                // The modal pop is started without being awaited.
                Xamarin.Forms.Application.Current.MainPage.Navigation.PopModalAsync();
            });

            Conferma = CommandFactory.Create(ExecuteConferma);
        }
        #endregion

        #region Commands
        public ICommand UsaComeBicchiere { get; set; }
        public ICommand UsaAlTavolo { get; set; }
        public ICommand AggiungiIngrediente { get; set; }
        public ICommand AumentaQuantita { get; set; }
        public ICommand DiminuisciQuantita { get; set; }
        public ICommand VisualizzaMenu { get; set; }
        public ICommand AggiungiNota { get; set; }
        public ICommand CambiaUscita { get; set; }
        public ICommand UsaComeBaby { get; set; }
        public ICommand ModificaMezzaPorzione { get; set; }
        public ICommand Chiudi { get; set; }
        public ICommand Conferma { get; set; }

        public async void ExecuteConferma()
        {
            UserDialogs.Instance.ShowLoading();
            // RigaVendita builds the row from the current state of this view model.
            var riga = this.RigaVendita();

            // The row is stored in the shared singleton, not in Parent, so it persists after this
            // page is closed.
            PresaComandaAsporto.Instance.Dettaglio.Add(riga);

            // Unlike Chiudi, which pops a modal, this removes the page from the normal navigation
            // stack.
            await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();

            UserDialogs.Instance.HideLoading();
        }
        #endregion

        #region Properties
        private VenditaAsportoBaseViewModel _parent;
        public VenditaAsportoBaseViewModel Parent
        {
            get { return _parent; }
            set { SetProperty(ref _parent, value); }
        }

        private string _id;
        public string Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        private int _uscita;
        public int Uscita
        {
            get { return _uscita; }
            set { SetProperty(ref _uscita, value); }
        }

        private bool _alTavolo;
        public bool AlTavolo
        {
            get { return _alTavolo; }
            set { SetProperty(ref _alTavolo, value); }
        }

        private bool _bicchiere;
        public bool Bicchiere
        {
            get { return _bicchiere; }
            set { SetProperty(ref _bicchiere, value); }
        }

        private string _nota;
        public string Nota
        {
            get { return _nota; }
            set { SetProperty(ref _nota, value); }
        }

        private bool _baby;
        public bool Baby
        {
            get { return _baby; }
            set { SetProperty(ref _baby, value); }
        }

        private bool _mezzaporzione;
        public bool MezzaPorzione
        {
            get { return _mezzaporzione; }
            set { SetProperty(ref _mezzaporzione, value); }
        }

        /// <summary>
        /// Visibility of the option menu. VisualizzaMenu toggles it, and most option commands clear
        /// it after they act.
        /// </summary>
        private bool _mostraMenu;
        public bool MostraMenu
        {
            get { return _mostraMenu; }
            set { SetProperty(ref _mostraMenu, value); }
        }

        public List<SelectableData<Ingrediente>> Piu { get; set; }
        public List<SelectableData<Ingrediente>> Meno { get; set; }
        public ObservableCollection<SelectableData<Impasto>> Impasti { get; set; }
        public ObservableCollection<OpzioneProdottoViewModel> Opzioni { get; set; }
        public List<SelectableData<Ingrediente>> Ingredienti { get; set; }

        private Prodotto _prodotto;
        public Prodotto Prodotto
        {
            get { return _prodotto; }
            set { SetProperty(ref _prodotto, value); }
        }

        /// <summary>
        /// A new line starts at quantity 1, which is also the floor kept by DiminuisciQuantita.
        /// </summary>
        private decimal _quantita = 1;
        public decimal Quantita
        {
            get { return _quantita; }
            set { SetProperty(ref _quantita, value); }
        }

        private string _testo;
        public string Testo
        {
            get { return _testo; }
            set { SetProperty(ref _testo, value); }
        }
        #endregion
    }
}
