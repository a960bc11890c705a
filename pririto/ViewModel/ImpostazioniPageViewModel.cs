/*
 * Holds two view models. The first edits the client connection settings stored in LiteDB, showing
 * defaults when no record exists, along with the stored product and category counts. Confirming
 * writes a new ConfigurazioneClient, makes it the session configuration, calls RestManager.Resync
 * and restarts at MainPage. The second is the order-entry view model for a table, whose Conferma
 * opens the page asking for Coperti for the current PresaComanda.
 */
using pririto.Models;
using pririto.Services;
using Zennebex.Cassa.Domain;
using Zennebex.Servizio.Infrastructure;
using LiteDB;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace pririto.ViewModel
{
    public class ImpostazioniPageViewModel : ObservableObject
    {
        private string _server;
        private int _porta = 8000;
        private int _prodotti;
        private int _categorie;
        private bool _usaArrivi;

        public ImpostazioniPageViewModel()
        {
            SegnaUsaArrivi = CommandFactory.Create(ExecuteUsaArrivi);
            Conferma = CommandFactory.Create(ExecuteConferma);
            // Reads the first stored configuration, if any. Each field below falls back to a
            // default when none is found.
            var impostazioni = Engine.Instance.LiteDb.GetCollection<ConfigurazioneClient>().FindOne(Query.All());
            this.Server = impostazioni?.Ip ?? "192.168.1.240";
            this.Porta = impostazioni?.Porta ?? 8000;
            this.UsaArrivi = impostazioni?.UsaArrivi ?? false;
            // The product and category counts are read once here and are not refreshed while the
            // page is open.
            this.Prodotti = Engine.Instance.LiteDb.GetCollection<Prodotto>().Count();
            this.Categorie = Engine.Instance.LiteDb.GetCollection<Categoria>().Count();
        }

        public string Server
        {
            get => _server;
            set => SetProperty(ref _server, value);
        }

        public int Porta
        {
            get => _porta;
            set => SetProperty(ref _porta, value);
        }

        public int Prodotti
        {
            get => _prodotti;
            set => SetProperty(ref _prodotti, value);
        }

        public int Categorie
        {
            get => _categorie;
            set => SetProperty(ref _categorie, value);
        }

        public bool UsaArrivi
        {
            get => _usaArrivi;
            set => SetProperty(ref _usaArrivi, value);
        }

        public ICommand SegnaUsaArrivi { get; set; }

        public void ExecuteUsaArrivi()
        {
            UsaArrivi = !UsaArrivi;
        }

        public Command Conferma { get; set; }

        /// <summary>
        /// Builds a fresh object from the edited fields rather than updating the loaded one. It
        /// sets that object as Sessione.Configurazione before calling RestManager.Resync. Replacing
        /// MainPage discards the current navigation stack.
        /// </summary>
        private void ExecuteConferma()
        {
            var config = new ConfigurazioneClient();
            config.Ip = this.Server;
            config.Porta = this.Porta;
            config.UsaArrivi = this.UsaArrivi;
            Engine.Instance.LiteDb.GetCollection<ConfigurazioneClient>().Upsert(config);
            Sessione.Configurazione = config;
            RestManager.Resync();
            Application.Current.MainPage = new MainPage();
        }

    }

    public class InserisciVenditaTavoloPageViewModel : VenditaTavoloBaseViewModel
    {
        private ICommand _conferma;

        public InserisciVenditaTavoloPageViewModel() : base()
        {
            // Turns MostraAttendiSegueUscita off for order entry.
            this.MostraAttendiSegueUscita = false;
        }


        public ICommand Conferma => _conferma ?? (_conferma = new Command(ExecuteConferma));

        /// <summary>
        /// Pushes the covers page first and only then calls Load with the current PresaComanda Id.
        /// The loader stays up until that call returns.
        /// </summary>
        async void ExecuteConferma()
        {
            Acr.UserDialogs.UserDialogs.Instance.ShowLoading("OPERAZIONE IN CORSO");
            await Task.Delay(100);
            var page = new Views.ChiediCopertiPage();
            var vm = new ChiediCopertiPageViewModel();
            page.BindingContext = vm;
            await Application.Current.MainPage.Navigation.PushAsync(page);
            vm.Load(PresaComanda.Instance.Id);
            Acr.UserDialogs.UserDialogs.Instance.HideLoading();

        }

    }
}
