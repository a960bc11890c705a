/*
 * Xamarin.Forms entry point: the constructor starts version tracking and shows the main page,
 * while OnStart points DbSettings at the platform database path, initialises the shared Engine
 * with the device identifier, and starts SituazioneScheduler, which is stopped on sleep and
 * restarted on resume.
 */
using pririto.Scheduler;
using Zennebex.Cassa.Domain;
using Zennebex.Servizio.Infrastructure;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace pririto
{
    public partial class App : Application
    {

        public static bool IsBusy { get; set; } = false;

        public App()
        {
            InitializeComponent();
            VersionTracking.Track();
            MainPage = new MainPage();
        }

        protected override void OnStart()
        {
            base.OnStart();

            // The path is assigned before Engine.Instance.Init() runs.
            DbSettings.Path = DependencyService.Get<IDataBaseAccess>().DatabasePath();
            Engine.Instance.Init();
            Engine.Instance.IdDevice = DependencyService.Get<IDevice>().GetIdentifier();

            SituazioneScheduler.Start();
        }

        protected override void OnSleep()
        {
            // The scheduler only runs while the app is in the foreground.
            SituazioneScheduler.Stop();
        }

        protected override void OnResume()
        {
            SituazioneScheduler.Start();
        }
    }
}
