/*
 * Starts a fresh takeaway order by resetting the PresaComandaAsporto singleton and binding Comanda
 * to it. Conferma shows a loading overlay and pushes a ChiediDatiAsportoPage bound to a new view
 * model. It calls Load once the push has finished, then hides the overlay.
 */
using Acr.UserDialogs;
using pririto.Models;
using pririto.Views;
using System.Windows.Input;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace pririto.ViewModel
{
    public class RegistraVenditaAsportoPageViewModel : VenditaAsportoBaseViewModel
    {
        private ICommand _conferma;

        public RegistraVenditaAsportoPageViewModel()
        {
            PresaComandaAsporto.Reset();
            this.Comanda = PresaComandaAsporto.Instance;
        }

        public ICommand Conferma => _conferma ?? (_conferma = new Command(ExecuteConferma));
        private async void ExecuteConferma()
        {
            UserDialogs.Instance.ShowLoading("OPERAZIONE IN CORSO");
            // Waits 100 ms after ShowLoading before building the next page.
            await Task.Delay(100);
            var chiediDatiAsportoPage = new ChiediDatiAsportoPage();
            var vm = new ChiediDatiAsportoPageViewModel();
            chiediDatiAsportoPage.BindingContext = vm;
            await Application.Current.MainPage.Navigation.PushAsync(chiediDatiAsportoPage);
            vm.Load();
            UserDialogs.Instance.HideLoading();
        }
    }
}
