/*
 * Holds the home screen's static commands. Three of them only set StateManager.Instance.Current to
 * a StateName. NuovoAsporto opens a RegistraVenditaAsportoPage while a loading dialog is shown.
 * The static _isBusy flag is shared by every execution of NuovoAsporto, so a run that starts while
 * another is still in progress is dropped.
 */
using Acr.UserDialogs;
using pririto.ViewModel;
using pririto.Views;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace pririto.Commands
{
    public static class HomeCommands
    {
        private static bool _isBusy = false;

        public static ICommand SituazioneTavoli
            = CommandFactory.Create(
                () => { StateManager.Instance.Current = StateName.SituazioneTavoli; });

        public static ICommand SituazioneArrivi
            = CommandFactory.Create(
                () => { StateManager.Instance.Current = StateName.SituazioneArrivi; });

        public static ICommand SituazioneNotifiche
            = CommandFactory.Create<HomePageTabletViewModel>(
                (args) => { StateManager.Instance.Current = StateName.SituazioneNotifiche; });

        public static ICommand NuovoAsporto
          = CommandFactory.Create(async () =>
          {
              // The flag is set before the first await and cleared after Init, so a second tap
              // during PushAsync returns at once.
              if (_isBusy)
                  return;
              _isBusy = true;

              UserDialogs.Instance.ShowLoading();
              RegistraVenditaAsportoPage asportoPage = new RegistraVenditaAsportoPage();
              var vm = new RegistraVenditaAsportoPageViewModel();
              // The view model is bound before the push, but it is initialised only after the page
              // is on the navigation stack.
              asportoPage.BindingContext = vm;

              await Application.Current.MainPage.Navigation.PushAsync(asportoPage);
              vm.Init();
              _isBusy = false;

              UserDialogs.Instance.HideLoading();
          });
    }
}
