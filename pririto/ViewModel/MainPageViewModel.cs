/*
 * Drives the PIN keypad login screen: Digita builds Pin one key at a time, and Accedi logs in.
 * ExecuteAccediAsync first requires a ConfigurazioneClient record in the local LiteDB store. It
 * then calls LoginAsync, stores the operator in Sessione and synchronizes. Finally it sets the
 * application root to the tablet or phone home page, chosen by device idiom. VaiAImpostazioni
 * replaces the root with the settings page without any check.
 */
using Zennebex.Cassa.Domain;
using Zennebex.Servizio.Infrastructure;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Acr.UserDialogs;
using pririto.Views;
using pririto.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using LiteDB;

namespace pririto.ViewModel
{
    public class MainPageViewModel : ObservableObject
    {
        #region Constructors

        public MainPageViewModel()
        {
            VaiAImpostazioni = CommandFactory.Create(() => Application.Current.MainPage = new ImpostazioniPage());
            Accedi = CommandFactory.Create(ExecuteAccediAsync);
            Versione = VersionTracking.CurrentVersion;
            Digita = CommandFactory.Create<string>(ExecuteDigita);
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
        public async Task ExecuteAccediAsync()
        {
            try
            {
                // FindOne with Query.All returns the first stored configuration, or null when the
                // collection is empty. Any stored record is enough to continue.
                var config = Engine.Instance.LiteDb.GetCollection<ConfigurazioneClient>().FindOne(Query.All());
                if (config is null)
                {
                    await UserDialogs.Instance.AlertAsync("CONFIGURAZIONE MANCANTE");
                    return;
                }

                UserDialogs.Instance.ShowLoading("caricamento in corso");

                await Task.Delay(100);

                var result = await RestManager.LoginAsync(Pin);
                if (result.IsSuccess)
                {
                    Sessione.Operatore = result.Value ?? result.Result;

                    var sincronizzazione = await RestManager.SincronizzaAsync();
                    // A failed synchronization only shows its message. Execution then falls
                    // through to the home page navigation below.
                    if (!sincronizzazione.IsSuccess)
                    {
                        UserDialogs.Instance.HideLoading();
                        await UserDialogs.Instance.AlertAsync(sincronizzazione.Message);
                    }

                    // Tablets get HomePage_Tablet with HomePageTabletViewModel, and every other
                    // idiom gets HomePage. The cast to Page gives both branches of the conditional
                    // a common type.
                    Application.Current.MainPage = new NavigationPage(Device.Idiom == TargetIdiom.Tablet
                        ? (Page)new HomePage_Tablet { BindingContext = new HomePageTabletViewModel() }
                        : new HomePage { BindingContext = new HomePageViewModel() });
                }
                else
                {
                    await UserDialogs.Instance.AlertAsync(result.Message);
                }

                return;
            }
            catch (Exception ex)
            {
                // On an exception the loading dialog is hidden before the alert, and the finally
                // block then calls HideLoading once more.
                UserDialogs.Instance.HideLoading();
                await UserDialogs.Instance.AlertAsync(ex.Message);
                return;
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        public ICommand VaiAImpostazioni { get; set; }

        public ICommand Digita { get; set; }
        public void ExecuteDigita(string args)
        {
            // "C" deletes the last character, so "123" becomes "12". A null or empty Pin is left
            // untouched. Any other key is appended, and appending "5" to a null Pin gives "5".
            if (args == "C")
            {
                if (Pin?.Length > 0)
                {
                    Pin = Pin.Remove(Pin.Length - 1, 1);
                }
            }
            else
            {
                Pin += args;
            }
        }
        #endregion
        Task BackgroundWork()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
            });

            return Task.CompletedTask;
        }
    }
}
