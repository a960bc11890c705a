/*
 * Binds the shared take-away order, PresaComandaAsporto.Instance, for data entry and moves on to
 * ChiediOrarioAsportoPage. Conferma does no check of the entered data before moving on.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using pririto.Models;
using pririto.Views;
using Xamarin.CommunityToolkit.ObjectModel;


namespace pririto.ViewModel
{
    public class ChiediDatiAsportoPageViewModel : ObservableObject
    {


        PresaComandaAsporto _comanda;
        public ChiediDatiAsportoPageViewModel()
        {

            Comanda = PresaComandaAsporto.Instance;
            Conferma = CommandFactory.Create(ExecuteConferma);
        }

        public PresaComandaAsporto Comanda
        {
            get => _comanda;
            set => SetProperty(ref _comanda, value);
        }

        /// <summary>
        /// Has an empty body, so calling it has no effect.
        /// </summary>
        public void Load()
        {

        }


        public ICommand Conferma { get; set; }
        public async void ExecuteConferma()
        {
            UserDialogs.Instance.ShowLoading("OPERAZIONE IN CORSO");
            await Task.Delay(100);
            // The view model is bound before the push, and its Load runs only after the page is on
            // the stack, with the loading dialog hidden last.
            var page = new ChiediOrarioAsportoPage();
            var vm = new ChiediOrarioAsportoPageViewModel();
            page.BindingContext = vm;
            await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(page);
            vm.Load();
            UserDialogs.Instance.HideLoading();
        }
    }
}
