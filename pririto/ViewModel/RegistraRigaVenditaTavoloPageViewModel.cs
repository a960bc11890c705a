/*
 * Holds the state of one product line being set up for a table order, and adds it to the shared
 * order when confirmed. The bound page reads and writes the flags (glass, at table, baby, half
 * portion), the note, the quantity and the course (Uscita) through properties that raise change
 * notifications via SetProperty. The selection lists Piu, Meno, Impasti and Opzioni are filled
 * elsewhere. Most menu commands toggle a flag and then set MostraMenu to false, which closes the
 * pop-up menu. Conferma calls the RigaVendita extension to turn this state into a RigaVendita. It
 * adds that line to PresaComanda.Instance.Dettaglio under the current Uscita and then pops the
 * page.
 */
using Acr.UserDialogs;
using pririto.Models;
using pririto.Views;
using LiteDB;
using Zennebex.Cassa.Domain;
using Zennebex.Servizio.Infrastructure;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace pririto.ViewModel
{
    public class RegistraRigaVenditaTavoloPageViewModel : ViewModelBase
    {
        private string _id;
        private int _uscita;
        private bool _alTavolo;
        private bool _bicchiere;
        private string _nota;
        private bool _baby;
        private bool _mezzaporzione;
        /// <summary>
        /// The menu starts hidden; VisualizzaMenu toggles it, and the option commands hide it again
        /// after they act.
        /// </summary>
        private bool _mostraMenu = false;
        private Prodotto _prodotto;
        private string _testo;
        /// <summary>
        /// The quantity starts at 1, and DiminuisciQuantita refuses to go below 1, so the commands
        /// alone never give a line with zero or negative quantity.
        /// </summary>
        private decimal _quantita = 1;

        public RegistraRigaVenditaTavoloPageViewModel(VenditaTavoloBaseViewModel parent)
        {
            this.Parent = parent;
            // The course is copied from the parent once, here; CambiaUscita later changes only
            // this view model's Uscita, which is what ends up on the line.
            this.Uscita = parent.Uscita;

            // Only the exact parameter "bicchiere" turns the glass flag on; any other string, or
            // null, turns it off.
            UsaComeBicchiere = CommandFactory.Create<string>((parametro) => {
                if (parametro == "bicchiere") this.Bicchiere = true;
                else this.Bicchiere = false;
            });
            UsaAlTavolo = CommandFactory.Create(() => { this.AlTavolo = !this.AlTavolo; MostraMenu = false; });
            AggiungiIngrediente = CommandFactory.Create(async () =>
            {
                // Returns early when an AggiungiIngredientePage is already on the modal stack, so
                // repeated taps do not open a second copy.
                if (Application.Current.MainPage.Navigation.ModalStack.Any(page => page.GetType() == typeof(AggiungiIngredientePage))) return;
                // The ingredient page's view model is built from this view model's Piu list.
                var vm = new AggiungiIngredientePageViewModel(this.Piu);
                var page = new AggiungiIngredientePage() { BindingContext = vm };
                await Application.Current.MainPage.Navigation.PushModalAsync(page);
                // The menu is hidden only after the modal push has completed.
                MostraMenu = false;
            });
            AumentaQuantita = CommandFactory.Create(() => {
                this.Quantita += 1;
            });
            DiminuisciQuantita = CommandFactory.Create(() => {
                // At 1 the value stays 1; at 3 it becomes 2.
                if (Quantita == 1) return;
                this.Quantita -= 1;
            });
            VisualizzaMenu = CommandFactory.Create(() =>
            {
                MostraMenu = !MostraMenu;
            });
            AggiungiNota = CommandFactory.Create(async () =>
            {
                var result = await UserDialogs.Instance.PromptAsync("Nota prodotto", "", "CONFERMA", "ANNULLA");
                // A cancelled prompt leaves Nota unchanged; a confirmed prompt replaces it with
                // whatever was typed, which may be an empty string.
                if (result.Ok) Nota = result.Value;
                MostraMenu = false;
            });
            CambiaUscita = CommandFactory.Create<object>((args) =>
            {
                // The parameter goes through Convert.ToInt32: the string "2" gives 2, a null
                // parameter gives 0, and a non-numeric string throws a FormatException.
                Uscita = Convert.ToInt32(args);
            });
            UsaComeBaby = CommandFactory.Create(() =>
            {
                this.Baby = !this.Baby;
                this.MostraMenu = false;
            });
            ModificaMezzaPorzione = CommandFactory.Create(() =>
            {
                this.MezzaPorzione = !this.MezzaPorzione;
                this.MostraMenu = false;
            });
            Chiudi = CommandFactory.Create(() =>
            {
                // Closes the topmost modal page without confirming, so nothing is added to the
                // order.
                Application.Current.MainPage.Navigation.PopModalAsync();
            });
            Conferma = CommandFactory.Create(ExecuteConferma);
        }

        public VenditaTavoloBaseViewModel Parent { get; set; }
        public string Id { get => _id; set => SetProperty(ref _id, value); }
        public int Uscita { get => _uscita; set => SetProperty(ref _uscita, value); }
        public bool AlTavolo { get => _alTavolo; set => SetProperty(ref _alTavolo, value); }
        public bool Bicchiere { get => _bicchiere; set => SetProperty(ref _bicchiere, value); }
        public string Nota { get => _nota; set => SetProperty(ref _nota, value); }
        public bool Baby { get => _baby; set => SetProperty(ref _baby, value); }
        public bool MezzaPorzione { get => _mezzaporzione; set => SetProperty(ref _mezzaporzione, value); }
        public bool MostraMenu { get => _mostraMenu; set => SetProperty(ref _mostraMenu, value); }
        /// <summary>
        /// The RigaVendita extension reads Piu, Meno, Impasti and Opzioni and keeps only the
        /// entries whose IsSelected is true.
        /// </summary>
        public List<SelectableData<Ingrediente>> Piu { get; set; }
        public List<SelectableData<Ingrediente>> Meno { get; set; }
        public ObservableCollection<SelectableData<Impasto>> Impasti { get; set; }
        public ObservableCollection<OpzioneProdottoViewModel> Opzioni { get; set; }
        public List<SelectableData<Ingrediente>> Ingredienti { get; set; }
        public Prodotto Prodotto { get => _prodotto; set => SetProperty(ref _prodotto, value); }
        public decimal Quantita { get => _quantita; set => SetProperty(ref _quantita, value); }
        public string Testo { get => _testo; set => SetProperty(ref _testo, value); }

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

        /// <summary>
        /// Builds the line first, so that the current flags, selections and quantity are captured.
        /// It then adds the line to the shared table order under the current course, and finally
        /// pops the page from the navigation stack.
        /// </summary>
        public void ExecuteConferma()
        {
            RigaVendita riga = this.RigaVendita();
            PresaComanda.Instance.Dettaglio.Add(riga, this.Uscita);
            Application.Current.MainPage.Navigation.PopAsync();
        }

    }
}
