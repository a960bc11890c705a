/*
 * Shows the table arrivals fetched from the server, sorted by IdOrario, and lets the user either
 * take an order for a chosen table or free it. Taking an order works on the local LiteDb store: it
 * either rebuilds the table's open sale into PresaComanda.Instance, grouped by Uscita, or replaces
 * it with a new empty sale. It then opens the order page with a fresh
 * InserisciVenditaTavoloPageViewModel whose Init runs after the push. Freeing a table goes to the
 * server and reloads the list on success.
 */
using pririto.Services;
using pririto.Views;
using Zennebex.Cassa.Domain;
using Zennebex.Servizio.Infrastructure;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace pririto.ViewModel
{
	public class SituazioneArriviViewModel : ViewModelBase
	{
		public ObservableRangeCollection<ServizioTavolo> Lista { get; set; } = new ObservableRangeCollection<ServizioTavolo>();

		public SituazioneArriviViewModel()
		{
			Seleziona = CommandFactory.Create<ServizioTavolo>(ExecuteSeleziona);
			Aggiorna = CommandFactory.Create(Load);
			Load();

			


		}

		public System.Windows.Input.ICommand Aggiorna { get; set; }
		/// <summary>
		/// Runs from the constructor and from the Aggiorna command. IsRefreshing brackets the
		/// fetch, and the collection is cleared and refilled in place so bindings see the new rows.
		/// </summary>
		public async void Load()
		{


			IsRefreshing = true;

			var list = await RestManager.ArriviAsync();

			list = list.OrderBy(x => x.IdOrario);

			Lista.Clear();
			Lista.AddRange(list);

			IsRefreshing = false;

		}

		public System.Windows.Input.ICommand Seleziona { get; set; }
		public async Task ExecuteSeleziona(ServizioTavolo args)
		{
			string scelta = await Acr.UserDialogs.UserDialogs.Instance.ActionSheetAsync("SCEGLI COSA FARE", "ANNULLA", "", null, new string[] { "PRENDI LA COMANDA", "LIBERA IL TAVOLO" });

			if (scelta == "ANNULLA") return;

			if (scelta == "PRENDI LA COMANDA")
			{
				bool recupera = false;
				// Recovery is offered only when an open sale exists for the table and has at least
				// one line. An open sale with no lines falls through to the new-sale branch, where
				// it is deleted.
				if (Engine.Instance.LiteDb.GetCollection<VenditaAperta>().Exists(x => x.IdTavolo == args.Id) == true)
				{
					VenditaAperta vendita = Engine.Instance.LiteDb.GetCollection<VenditaAperta>().FindOne(x => x.IdTavolo == args.Id);
					var righe = Engine.Instance.LiteDb.GetCollection<RigaVendita>().Find(x => x.IdVendita == vendita.Id).ToList();
					if (righe.Count > 0)
					{
						recupera = await Acr.UserDialogs.UserDialogs.Instance.ConfirmAsync("HAI UNA COMANDA SU QUESTO TAVOLO. VUOI RECUPERARLA?",null, "RECUPERA COMANDA", "CREA NUOVA COMANDA");
					}
				}

				// The order in progress is this table's, as PresaComanda.Recupera makes it on the phone.
				Models.PresaComanda.Instance.IdTavolo = args.Id;
				Models.PresaComanda.Instance.Dettaglio.Clear();

				if (recupera == true)
				{
					VenditaAperta vendita = Engine.Instance.LiteDb.GetCollection<VenditaAperta>().FindOne(x => x.IdTavolo == args.Id);
					Models.PresaComanda.Instance.Id = vendita.Id;
					var vm = new InserisciVenditaTavoloPageViewModel();
					var righe = Engine.Instance.LiteDb.GetCollection<RigaVendita>().Find(x => x.IdVendita == vendita.Id).ToList();

				

					// Lines are grouped by Uscita in order of first appearance. For example, lines
					// with Uscita 1, 2, 1 give two entries: the first holds two lines and the
					// second holds one.
					foreach (var item in righe)
					{
						var uscita = Models.PresaComanda.Instance.Dettaglio.Where(x => x.Uscita == item.Uscita).FirstOrDefault();

						if(uscita == null)
                        {
							uscita = new Models.UscitaVenditaViewModel();
							uscita.Uscita = item.Uscita;
							Models.PresaComanda.Instance.Dettaglio.Add(uscita);
                        }

						uscita.Righe.Add(item);
					}

					var page = new Views.RegistraVenditaTavoloPage();
					page.BindingContext = vm;
					await Application.Current.MainPage.Navigation.PushAsync(page);
					vm.Init();
				}
				else
				{
					// Any open sale for this table is removed, with its lines, before the new one is
					// inserted, so only the new sale remains for this table.
					foreach (var vecchia in Engine.Instance.LiteDb.GetCollection<VenditaAperta>().Find(x => x.IdTavolo == args.Id).ToList())
						Engine.Instance.LiteDb.GetCollection<RigaVendita>().DeleteMany(x => x.IdVendita == vecchia.Id);
					Engine.Instance.LiteDb.GetCollection<VenditaAperta>().DeleteMany(x => x.IdTavolo == args.Id);

					VenditaAperta vendita = new VenditaAperta();
					// The new sale gets a fresh id, the table, the current operator and the
					// table-service type, and its id becomes the order in progress.
					vendita.Id = IdGenerator.NewId();
					vendita.IdTavolo = args.Id;
					vendita.IdOperatore = Sessione.Operatore.Id;
					vendita.Tipo = TipoServizio.ServitoAlTavolo;
					Engine.Instance.LiteDb.GetCollection<VenditaAperta>().Insert(vendita);
					Models.PresaComanda.Instance.Id = vendita.Id;

					var vm = new InserisciVenditaTavoloPageViewModel();
					Engine.Instance.LiteDb.GetCollection<RigaVendita>().DeleteMany(x => x.IdVendita == vendita.Id);


					var page = new Views.RegistraVenditaTavoloPage();
					page.BindingContext = vm;
					await Application.Current.MainPage.Navigation.PushAsync(page);
					vm.Init();
				}
			}
			else if (scelta == "LIBERA IL TAVOLO")
			{

				var esito = await RestManager.EliminaArrivoAsync(new Requests.EliminaArrivoTavoloRequest() { IdTavolo = args.Id, IdOperatore = Sessione.Operatore.Id });
				// The list is reloaded only on success. A failure shows the server's message and
				// leaves the list as it was.
				if (esito.IsSuccess) Load(); else await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(esito.Message);

			}

		}



	}
}
