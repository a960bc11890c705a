/*
 * Logs in with the entered PIN, shows a loading dialog while it waits, stores the returned
 * operator in Sessione and runs a synchronization. It then replaces the application root with a
 * NavigationPage over HomePage. On failure the service message is shown instead.
 */
using Acr.UserDialogs;
using pririto.Services;
using pririto.Views;
using Zennebex.Cassa.Domain;
using Zennebex.Servizio.Infrastructure;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace pririto.ViewModel
{
    public class LoginPageViewModel : ObservableObject
    {
        #region Constructors

        public LoginPageViewModel()
        {
            Accedi = CommandFactory.Create(AccediAsync);

            Versione = VersionTracking.CurrentVersion;
        }

        #endregion

        #region Properties

        private string _versione;
        public string Versione
        {
            get { return _versione; }
            set { SetProperty(ref _versione, value); }
        }

        private string _pin;
        public string Pin
        {
            get { return _pin; }
            set { SetProperty(ref _pin, value); }
        }

        #endregion

        #region Commands

        public IAsyncCommand Accedi { get; set; }
        public async Task AccediAsync()
        {
            UserDialogs.Instance.ShowLoading("caricamento in corso");

            await Task.Delay(100);

            var result = await RestManager.LoginAsync(Pin);
            if (result.IsSuccess)
            {
                // Value is used when it is non-null; otherwise Result is used.
                Sessione.Operatore = result.Value ?? result.Result;

                // The synchronization result is not checked, so the home page opens even if it
                // fails.
                await RestManager.SincronizzaAsync();

                Application.Current.MainPage = new NavigationPage(new HomePage
                {
                    BindingContext = new HomePageViewModel()
                });
            }
            else
            {
                await UserDialogs.Instance.AlertAsync(result.Message);
            }

            // Reached on both branches. On failure it runs only after the alert has been
            // dismissed.
            UserDialogs.Instance.HideLoading();
        }
        #endregion
    }
}
