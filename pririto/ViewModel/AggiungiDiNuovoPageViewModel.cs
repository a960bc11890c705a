/*
 * Sends one product again to an existing sale, with a quantity of at least 1 and two flags,
 * AlTavolo and Bicchiere. The caller sets IdVendita and Prodotto before Conferma runs, since the
 * request reads them directly. Conferma builds an AggiungiDiNuovoRequest, posts it through
 * RestManager.AggiungiAsync and, on success, closes the modal and returns the navigation stack to
 * its root; Chiudi does the same navigation without sending.
 */
using pririto.Models;
using pririto.Requests;
using pririto.Services;
using pririto.Views;
using Zennebex.Cassa.Domain;
using Zennebex.Servizio.Infrastructure;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace pririto.ViewModel
{
    public class AggiungiDiNuovoPageViewModel : ObservableObject
    {
        /// <summary>
        /// Starts at 1 and the minus command stops at 1, so the quantity sent is never below 1.
        /// </summary>
        int _quantita = 1;
        string _idTavolo;
        string _idVendita;
        Prodotto _prodotto;
        bool _alTavolo;
        bool _bicchiere;
        bool _mostraMenu;
        public AggiungiDiNuovoPageViewModel()
        {
            // Only the exact parameter "bicchiere" sets Bicchiere; any other value, null included,
            // clears it.
            UsaComeBicchiere = CommandFactory.Create<string>((parametro) =>
            {
                if (parametro == "bicchiere")
                {
                    Bicchiere = true;
                    return;
                }
                Bicchiere = false;
            });
            // Each tap flips AlTavolo and also hides the menu.
            UsaAlTavolo = CommandFactory.Create(() =>
            {
                AlTavolo = !AlTavolo;
                MostraMenu = false;
            });
            AumentaQuantita = CommandFactory.Create(() =>
            {
                Quantita += 1;
            });

            DiminuisciQuantita = CommandFactory.Create(() =>
            {
                if (Quantita == 1)
                {
                    return;
                }
                Quantita -= 1;
            });
            Conferma = CommandFactory.Create(ExecuteConferma);
            Chiudi = CommandFactory.Create(ExecuteChiudi);
            
        }

        public int Quantita
        {
            get => _quantita;
            set => SetProperty(ref _quantita, value);
        }

        public string IdTavolo
        {
            get => _idTavolo;
            set => SetProperty(ref _idTavolo, value);
        }
        public string IdVendita
        {
            get => _idVendita;
            set => SetProperty(ref _idVendita, value);
        }
        public Prodotto Prodotto
        {
            get => _prodotto;
            set => SetProperty(ref _prodotto, value);
        }

        public bool AlTavolo
        {
            get => _alTavolo;
            set => SetProperty(ref _alTavolo, value);
        }
        public bool Bicchiere
        {
            get => _bicchiere;
            set => SetProperty(ref _bicchiere, value);
        }
        public bool MostraMenu
        {
            get => _mostraMenu;
            set => SetProperty(ref _mostraMenu, value);
        }

        public ICommand AumentaQuantita { get; set; }
        public ICommand DiminuisciQuantita { get; set; }
        public ICommand UsaComeBicchiere { get; set; }
        public ICommand UsaAlTavolo { get; set; }
        public ICommand VisualizzaMenu { get; set; }
        public ICommand Conferma { get; set; }
        /// <summary>
        /// Sessione.Operatore and Prodotto are read without null checks, so both must be set. The
        /// loading dialog is hidden before the result is checked, for success and failure alike.
        /// </summary>
        public async Task ExecuteConferma()
        {
            UserDialogs.Instance.ShowLoading("OPERAZIONE IN CORSO");
            await Task.Delay(100);
            var request = new AggiungiDiNuovoRequest()
            {
                IdVendita = IdVendita,
                IdOperatore = Sessione.Operatore.Id,
                IdProdotto = Prodotto.Id,
                Quantita = Quantita,
                AlTavolo = AlTavolo,
                Bicchiere = Bicchiere
            };


            var result = await RestManager.AggiungiAsync(request);
                        
            UserDialogs.Instance.HideLoading();
            if (result.IsSuccess)
            {                
                // The modal is closed first, then the page under it is popped to the root.
                await Application.Current.MainPage.Navigation.PopModalAsync();
                await Application.Current.MainPage.Navigation.PopToRootAsync();
            }
            else
            {
                // On failure the page stays open with the server's message shown.
                await UserDialogs.Instance.AlertAsync(result.Message);
            }
        }

        public ICommand Chiudi { get; set; }
        /// <summary>
        /// Leaves without sending, using the same two-step navigation as a successful Conferma.
        /// </summary>
        public async Task ExecuteChiudi()
        {
            await Application.Current.MainPage.Navigation.PopModalAsync();
            await Application.Current.MainPage.Navigation.PopToRootAsync();
        }
    }
}
