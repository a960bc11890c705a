/*
 * Shows the open takeaway sales loaded from the REST service and opens a new takeaway sale page.
 * ExecuteInserisci uses isBusy so that taps made while the page is being pushed are ignored. It
 * calls Init on the new view model only after the push completes.
 */
using Acr.UserDialogs;
using pririto.Services;
using pririto.Views;
using Zennebex.Cassa.Domain;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace pririto.ViewModel
{
    public class ListaAsportoPageViewModel : ObservableObject
    {
        public ObservableRangeCollection<VenditaAperta> Lista { get; set; } = new ObservableRangeCollection<VenditaAperta>();

        public ListaAsportoPageViewModel()
        {
            Inserisci = CommandFactory.Create(ExecuteInserisci);
        }

        public ICommand Inserisci { get; set; }
        /// <summary>
        /// Set while a new page is being opened and reset after Init, which blocks a second page
        /// from being opened.
        /// </summary>
        private bool isBusy = false;
        public async void ExecuteInserisci()
        {
            if (isBusy)
            {
                return;
            }

            isBusy = true;
            UserDialogs.Instance.ShowLoading();

            var page = new RegistraVenditaAsportoPage();
            var vm = new RegistraVenditaAsportoPageViewModel();
            page.BindingContext = vm;

            await Application.Current.MainPage.Navigation.PushAsync(page);

            vm.Init();

            isBusy = false;
            UserDialogs.Instance.HideLoading();
        }

        public async Task Load()
        {
            var data = await RestManager.GetListaAsportoAsync();

            // Lista is not cleared, so calling Load again appends the same sales once more.
            Lista.AddRange(data);
        }
    }
}
