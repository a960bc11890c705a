/*
 * Collects the number of covers for a table from a keypad, together with an Incompleto toggle, and
 * sends them to RestManager.OccupaAsync for the IdTavolo given at construction. ExecuteConferma
 * uses isBusy to ignore repeated taps. It converts Coperti to an integer, pops the page on
 * success, and shows either the service message or a prompt for the missing count.
 */
using Acr.UserDialogs;
using pririto.Requests;
using pririto.Services;
using pririto.Views;
using Zennebex.Cassa.Domain;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace pririto.ViewModel
{
    public class OccupaTavoloPageViewModel : ObservableObject
    {

        public string IdTavolo { get; set; }

        public OccupaTavoloPageViewModel(string id_tavolo)
        {
            // The table id is fixed at construction and is sent unchanged in every request.
            IdTavolo = id_tavolo;

            Digita = CommandFactory.Create<string>(ExecuteDigita);

            SegnaIncompleto = CommandFactory.Create(ExecuteSegnaIncompleto);

            Conferma = CommandFactory.Create(ExecuteConferma);
        }

        #region Properties

        private string _coperti;
        public string Coperti
        {
            get { return _coperti; }
            set { SetProperty(ref _coperti, value); }
        }

        private bool _incompleto;
        public bool Incompleto
        {
            get { return _incompleto; }
            set { SetProperty(ref _incompleto, value); }
        }

        #endregion 

        #region Commands

        public ICommand Digita { get; set; }
        public void ExecuteDigita(string args)
        {
            // Same keypad rule as the PIN: "C" removes the last character ("12" becomes "1") and
            // does nothing when empty. Other keys are appended, so "1" then "2" gives "12".
            if (args == "C")
            {
                if (Coperti?.Length > 0)
                {
                    Coperti = Coperti.Remove(Coperti.Length - 1, 1);
                }
            }
            else
            {
                Coperti += args;
            }
        }
        public ICommand SegnaIncompleto { get; set; }
        public void ExecuteSegnaIncompleto()
        {
            Incompleto = !Incompleto;
        }

        public IAsyncCommand Conferma { get; set; }
        /// <summary>
        /// Blocks re-entry while a request is running. It is cleared on every path through
        /// ExecuteConferma.
        /// </summary>
        private bool isBusy = false;

        public async Task ExecuteConferma()
        {
            if (isBusy)
            {
                return;
            }

            isBusy = true;
            UserDialogs.Instance.ShowLoading("OPERAZIONE IN CORSO");

            await Task.Delay(100);

            // When ToIntOrNull yields null, no request is sent and the user is asked for the
            // number of covers.
            var c = Coperti.ToIntOrNull();

            if (c != null)
            {
                var result = await RestManager.OccupaAsync(new OccupaTavoloRequest
                {
                    Coperti = c.Value,
                    IdTavolo = IdTavolo,
                    Incompleto = Incompleto
                });

                // The busy flag and the loading dialog are cleared before the result is handled,
                // so the alert or navigation that follows is not blocked.
                isBusy = false;
                UserDialogs.Instance.HideLoading();

                if (result.IsSuccess)
                {
                    // PopAsync goes back one page, to the page that pushed this one.
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
                }
                else
                {
                    await UserDialogs.Instance.AlertAsync(result.Message);
                }
            }
            else
            {
                UserDialogs.Instance.HideLoading();

                await UserDialogs.Instance.AlertAsync("INSERIRE IL NUMERO DI COPERTI");
                // In this branch the flag is reset only after the alert is dismissed, so taps made
                // while the alert is visible are ignored.
                isBusy = false;
            }

        }
        #endregion
    }
}
