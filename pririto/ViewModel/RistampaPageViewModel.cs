/*
 * Loads the printer list when built and resends an order's print to the printers the user checks.
 * The constructor starts the printer request without awaiting it, so Lista stays null until a
 * successful result fills it and OnPropertyChanged announces it. ExecuteRistampa then reads the
 * selection, sends it with Id, and closes the modal page on success.
 */
using pririto.Models;
using pririto.Requests;
using pririto.Services;
using Zennebex.Cassa.Domain;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace pririto.ViewModel
{
	public class RistampaPageViewModel : ViewModelBase
	{
		public RistampaPageViewModel(string id)
		{
			Id = id;
			Ristampa = CommandFactory.Create(ExecuteRistampa);
			ChiudiPopUp = CommandFactory.Create(ExecuteChiudiPopUp);

			// On a failed result Lista is left unset, so a later reprint sends no printers.
			RestManager.GetStampantiAsync().ContinueWith(t => {
				var result = t.Result;
				if (result.IsSuccess == true)
				{
					Lista = new List<SelectableData<Stampante>>(result.Value.Select(x=>new SelectableData<Stampante>(x)));

					OnPropertyChanged("Lista");
				}
			});


		}
		public string Id { get; set; }
		public List<SelectableData<Stampante>> Lista { get; set; }
		public System.Windows.Input.ICommand Ristampa { get; set; }
		public async Task ExecuteRistampa()
		{
			Acr.UserDialogs.UserDialogs.Instance.ShowLoading("OPERAZIONE IN CORSO");
			await Task.Delay(100);

			RistampaComandaRequest request = new RistampaComandaRequest();
			// Only checked printers are sent. With none checked, or the printers not loaded, the
			// request carries an empty list.
			request.Stampanti = (Lista ?? new List<SelectableData<Stampante>>()).Where(x => x.IsSelected).Select(x => x.Data.Id).ToList();

			var result = await RestManager.RistampaAsync(Id, request);

			// The loading indicator is hidden before either outcome, so the failure alert is not
			// covered by it.
			Acr.UserDialogs.UserDialogs.Instance.HideLoading();

			if (result.IsSuccess == true)
			{
				await Application.Current.MainPage.Navigation.PopModalAsync();
			}
			else
			{
				await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(result.Message);
			}
		}
		public System.Windows.Input.ICommand ChiudiPopUp { get; set; }
		public async Task ExecuteChiudiPopUp()
		{
			await Application.Current.MainPage.Navigation.PopModalAsync();
		}
	}
}
