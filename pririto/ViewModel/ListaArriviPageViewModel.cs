/*
 * Loads arrivals from the REST service into a bindable list sorted by IdOrario, and opens an
 * action sheet when an item is chosen. Choosing to take the order closes the modal, calls
 * PresaComanda.Recupera with the item's Id, pushes the table sale page and then calls Init on its
 * view model. Choosing to free the table closes the modal and asks the service to delete the
 * arrival for the session operator. A failure from that call is shown in an alert.
 */
using Acr.UserDialogs;
using pririto.Models;
using pririto.Requests;
using pririto.Services;
using pririto.Views;
using Zennebex.Cassa.Domain;
using Zennebex.Servizio.Infrastructure;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace pririto.ViewModel
{
    public class ListaArriviPageViewModel : ObservableObject
    {
        public ObservableRangeCollection<ServizioTavolo> Lista { get; set; } = new ObservableRangeCollection<ServizioTavolo>();

        public ListaArriviPageViewModel()
        {
            Seleziona = CommandFactory.Create<ServizioTavolo>(ExecuteSeleziona);
            Chiudi = CommandFactory.Create(ExecuteChiudi);
        }

        public async Task Load()
        {
            var data = await RestManager.ArriviAsync();

            // Sorts ascending by IdOrario before adding. Lista is not cleared here, so each call
            // appends whatever the service returns.
            data = data.OrderBy(x => x.IdOrario);

            Lista.AddRange(data);
        }

        public ICommand Seleziona { get; set; }
        public async Task ExecuteSeleziona(ServizioTavolo args)
        {
            // The branches below compare the returned text with these literal button labels, so a
            // label changed here must also be changed in its branch.
            var scelta = await UserDialogs.Instance.ActionSheetAsync("SCEGLI COSA FARE", "ANNULLA", "", null, "PRENDI LA COMANDA", "LIBERA IL TAVOLO");

            if (scelta == "ANNULLA")
            {
                return;
            }
            else if (scelta == "PRENDI LA COMANDA")
            {
                // The modal is popped first so that the next push goes onto the main page's
                // navigation stack.
                await Application.Current.MainPage.Navigation.PopModalAsync();

                PresaComanda.Recupera(args.Id, null);

                var vm = new InserisciVenditaTavoloPageViewModel();
                var page = new RegistraVenditaTavoloPage
                {
                    BindingContext = vm
                };
                await Application.Current.MainPage.Navigation.PushAsync(page);
                // Init runs only after the push has completed, so the page is already bound to vm
                // when it starts.
                vm.Init();
            }
            else if (scelta == "LIBERA IL TAVOLO")
            {
                await Application.Current.MainPage.Navigation.PopModalAsync();

                var esito = await RestManager.EliminaArrivoAsync(new EliminaArrivoTavoloRequest
                {
                    IdTavolo = args.Id,
                    IdOperatore = Sessione.Operatore.Id
                });
                // Only a failure is reported. On success Lista is left as it was and is not
                // reloaded.
                if (!esito.IsSuccess) await UserDialogs.Instance.AlertAsync(esito.Message);
            }
        }

        public ICommand Chiudi { get; set; }
        public async void ExecuteChiudi()
        {
            await Application.Current.MainPage.Navigation.PopModalAsync();
        }

        public ICommand Elimina { get; set; }
        public async void ExecuteElimina(string id)
        {
            // ConfirmAsync returns false when ANNULLA is pressed, and then nothing is sent.
            if (!await UserDialogs.Instance.ConfirmAsync("CONFERMI LA CANCELLAZIONE?", null, "CONFERMA", "ANNULLA"))
            {
                return;
            }

            await RestManager.EliminaArrivoAsync(new EliminaArrivoTavoloRequest
            {
                IdTavolo = id,
                IdOperatore = Sessione.Operatore.Id
            });
        }
    }
}
