// Stand-in for Xamarin.Forms.Platform.Android (no Android workload here): Forms.Init and the
// activity that hosts the application.
using System.Linq;
using Acr.UserDialogs;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        /// <summary>
        /// Sets up the platform on this device's screen: its UI thread, sizes, idiom and dialogs.
        /// </summary>
        public static void Init(Context activity, Bundle bundle)
        {
            var schermo = Schermo.Corrente;
            Device.PlatformServices = new ServiziPiattaforma(schermo.Ui);
            Device.Info = new InfoDispositivo();
            Device.SetIdiom(schermo.Tablet ? TargetIdiom.Tablet : TargetIdiom.Phone);
            Device.SetFlags(new string[0]);
            DependencyService.Register<ISystemResourcesProvider, RisorseDiSistema>();
            UserDialogs.Instance = schermo.Dialoghi;
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// Hosts the application: starts it, and tells it of pauses, resumes and the back button.
    /// </summary>
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        private Application _application;

        protected void LoadApplication(Application application)
        {
            _application = application;
            Schermo.Corrente.Mostra(this);
            application.SendStart();
        }

        protected override void OnPause()
        {
            _application?.SendSleep();
        }

        protected override void OnResume()
        {
            _application?.SendResume();
        }

        /// <summary>
        /// The top modal page goes first, then the main page's own navigation; with nothing to go
        /// back to, the activity ends.
        /// </summary>
        public override void OnBackPressed()
        {
            var modali = _application.MainPage.Navigation.ModalStack;
            if (modali.Count > 0)
            {
                if (!modali.Last().SendBackButtonPressed())
                    _application.MainPage.Navigation.PopModalAsync();
                return;
            }
            if (!_application.MainPage.SendBackButtonPressed())
                Schermo.Corrente.Chiudi();
        }
    }
}
