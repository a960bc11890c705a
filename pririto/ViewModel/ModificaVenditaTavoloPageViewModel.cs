/*
 * Confirms an addition to an existing table order. It inherits from VenditaTavoloBaseViewModel and
 * turns on MostraAttendiSegueUscita so the toggle is shown. It passes the AttendiSegueUscita flag
 * to PresaComanda.AggiungiAsync. On success it goes back to the navigation root; otherwise it
 * shows the returned message.
 */
using Acr.UserDialogs;
using pririto.Models;
using Zennebex.Cassa.Domain;
using Zennebex.Servizio.Infrastructure;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace pririto.ViewModel
{
    public class ModificaVenditaTavoloPageViewModel : VenditaTavoloBaseViewModel
    {
        #region Constructors

        public ModificaVenditaTavoloPageViewModel()
        {
            MostraAttendiSegueUscita = true;
            ImpostaAttendiSegueUscita = CommandFactory.Create(() =>
            {
                // Each tap flips the flag, so false becomes true and tapping again restores false.
                AttendiSegueUscita = !AttendiSegueUscita;
            });
        }
        #endregion

        #region Properties

        private bool _attendiSegueUscita;
        public bool AttendiSegueUscita
        {
            get { return _attendiSegueUscita; }
            set { SetProperty(ref _attendiSegueUscita, value); }
        }

        public ICommand ImpostaAttendiSegueUscita { get; set; }

        private ICommand _conferma;
        /// <summary>
        /// The command is created on the first read of Conferma and reused after that.
        /// </summary>
        public ICommand Conferma => _conferma ?? (_conferma = new Command(ExecuteConferma));
        private async void ExecuteConferma()
        {
            UserDialogs.Instance.ShowLoading("OPERAZIONE IN CORSO");

            await Task.Delay(100);

            var result = await PresaComanda.AggiungiAsync(AttendiSegueUscita);
            if (result.IsSuccess)
            {
                // The page returns to the root before the loading dialog is hidden.
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PopToRootAsync();

                UserDialogs.Instance.HideLoading();
            }
            else
            {
                // The loading dialog is hidden before the alert so that the message is not
                // covered.
                UserDialogs.Instance.HideLoading();

                await UserDialogs.Instance.AlertAsync(result.Message);
            }
        }
        #endregion

    }

}
