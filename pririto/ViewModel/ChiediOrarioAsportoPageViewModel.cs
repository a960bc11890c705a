/*
 * Backs a page that lists strings fetched from RestManager.GetOrariAsync and confirms the shared
 * PresaComandaAsporto order. Load refills Lista on the main thread, Adesso clears the order's
 * IdOrario, and Conferma submits the order behind a loading dialog, returning to the root page on
 * success or showing the returned message on failure.
 */
using Acr.UserDialogs;
using pririto.Models;
using pririto.Services;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using System.Collections.Specialized;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace pririto.ViewModel
{
    public class ChiediOrarioAsportoPageViewModel : ObservableObject
    {

        private PresaComandaAsporto _comanda;
        public ObservableRangeCollection<string> Lista { get; set; } = new ObservableRangeCollection<string>();


        public ChiediOrarioAsportoPageViewModel()
        {
            Comanda = PresaComandaAsporto.Instance;
			Conferma = CommandFactory.Create(ExecuteConferma);
			Adesso = CommandFactory.Create(ExecuteAdesso);
		}

        public PresaComandaAsporto Comanda { get => _comanda; set => SetProperty(ref _comanda, value); }

        public void Load()
        {
            RestManager.GetOrariAsync().ContinueWith(t =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {



                    // ContinueWith runs off the UI thread, so the clear and refill are posted to
                    // the main thread, where a bound list may be changed; clearing first means
                    // repeated Load calls replace the list rather than append to it.
                    Lista.Clear();
                    Lista.AddRange(t.Result, notificationMode: NotifyCollectionChangedAction.Add);
                });

            });
        }



        #region Commands

        public ICommand Adesso { get; set; }
		public void ExecuteAdesso()
		{
			Comanda.IdOrario = null;
		}

		public ICommand Conferma { get; set; }
		public async void ExecuteConferma()
		{
            UserDialogs.Instance.ShowLoading("OPERAZIONE IN CORSO");
            // A short pause after the loading dialog is shown and before the order call starts.
            await Task.Delay(100);
            var ret = await PresaComandaAsporto.OrdinaAsync();

            if (ret.IsSuccess)
            {

                await App.Current.MainPage.Navigation.PopToRootAsync();
                UserDialogs.Instance.HideLoading();
            }
            else
            {
                UserDialogs.Instance.HideLoading();
                await UserDialogs.Instance.AlertAsync(ret.Message);
            }
        }

        #endregion
    }
}
