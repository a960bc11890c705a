/*
 * Lets the user count cover products for a new order held in PresaComanda.Instance, then sends
 * that order. The constructor only wires the plus and minus commands and binds the shared order;
 * Coperti stays empty until the caller runs Load. Conferma checks the selection and the total,
 * adds each row with a count above zero to the order's Dettaglio and calls
 * PresaComanda.OrdinaAsync, returning to the root page on success.
 */
using pririto.Models;
using pririto.Services;
using Zennebex.Cassa.Domain;
using Zennebex.Servizio.Infrastructure;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace pririto.ViewModel
{
    public class ChiediCopertiPageViewModel : ObservableObject
    {


        public ObservableCollection<AggiungiCopertoModel> Coperti { get; set; } = new ObservableCollection<AggiungiCopertoModel>();

        /// <summary>
        /// Holds PresaComanda.Instance for binding; Conferma writes to that same Instance.
        /// </summary>
        PresaComanda _comanda;
        AggiungiCopertoModel _copertoSelezionato;
        int _quantita;
        public ChiediCopertiPageViewModel()
        {


            // Ignored with no selection; otherwise the shown counter and the row's own count rise
            // together.
            AumentaQuantita = CommandFactory.Create(() =>
            {
                if (CopertoSelezionato == null)
                {
                    return;
                }

                Quantita += 1;
                CopertoSelezionato.Quantita += 1;
            });


            DiminuisciQuantita = CommandFactory.Create(() =>
            {
                if (CopertoSelezionato == null )
                {
                    return;
                }

                // Stops at zero on either counter; if only one of them is 0, neither changes.
                if (Quantita == 0 || CopertoSelezionato.Quantita == 0)
                {
                    return;
                }

                Quantita -= 1;
                CopertoSelezionato.Quantita -= 1;
            });

            Comanda = PresaComanda.Instance;
        }

        public PresaComanda Comanda
        {
            get => _comanda;
            set => SetProperty(ref _comanda, value);
        }

        public AggiungiCopertoModel CopertoSelezionato
        {
            get => _copertoSelezionato;
            set => SetProperty(ref _copertoSelezionato, value);
        }
        public int Quantita
        {
            get => _quantita;
            set => SetProperty(ref _quantita, value);
        }

        /// <summary>
        /// Load must be called by the caller, and covers are read on a background task and added
        /// on the main thread.
        /// </summary>
        public void Load(string idVendita)
        {
            Quantita = 0;
            Task.Factory.StartNew(() =>
            {
                var prodotti = Engine.Instance.LiteDb.GetCollection<Prodotto>()
                    .Find(x => x.UsaComeCoperto).ToList();
                foreach (var item in prodotti)
                {
                    // New rows get a fresh Id, Uscita 1 and count 0, with Aliquota 10 and Reparto
                    // 1 as fallbacks; Coperti is never cleared here, so repeated calls append.
                    Device.BeginInvokeOnMainThread(() => Coperti.Add(new AggiungiCopertoModel()
                    {
                        Id = IdGenerator.NewId(),
                        Uscita = 1,
                        Aliquota = item.IvaVendita?.Aliquota ?? 10,
                        IdProdotto = item.Id,
                        Nome = item.Nome,
                        Prezzo = item.PrezzoVenditaIvato,
                        Quantita = 0,
                        Reparto = item.Reparto ?? 1
                    }));
                }



            });
        }

        public ICommand AumentaQuantita { get; set; }
        public ICommand DiminuisciQuantita { get; set; }
        public ICommand SelezionaCoperto => CommandFactory.Create(ExecuteSelezionaCoperto);
        /// <summary>
        /// Shows the selected row's count, or 0 when there is no selection or the row is at zero.
        /// </summary>
        public void ExecuteSelezionaCoperto()
        {
            if (CopertoSelezionato != null && CopertoSelezionato.Quantita > 0)
            {
                Quantita = CopertoSelezionato.Quantita.ToInt();
                return;
            }
            Quantita = 0;
        }

        public ICommand Conferma => CommandFactory.Create(ExecuteConferma);
        public async void ExecuteConferma()
        {
            // The total covers every row, not only the selected one: rows at 0 and 4 with nothing
            // selected still trip the selection alert, because two rows exist.
            var tot = Coperti.Sum(x => x.Quantita).ToInt();
            if (CopertoSelezionato == null)
            {

                if (Coperti.Count == 1)
                {
                    CopertoSelezionato = Coperti.First();
                }
                else
                {
                    await UserDialogs.Instance.AlertAsync("SELEZIONA IL COPERTO PRIMA DI INVIARE LA COMANDA");
                    return;
                }
            }

            if (tot <= 0)
            {
                await UserDialogs.Instance.AlertAsync("INSERIRE IL NUMERO DI  COPERTI PRIMA DI INVIARE LA COMANDA");
                return;
            }


            UserDialogs.Instance.ShowLoading("OPERAZIONE IN CORSO");
            // Gives the loading dialog a moment to appear.
            await Task.Delay(100);

            try
            {          
                                

                foreach (var riga in Coperti.Where(x => x.Quantita > 0))
                {

                    // Each line keeps the Id generated in Load, so a new try after a failure
                    // replaces it, and gets Uscita 1 and the current order's Id. IdOperatore is
                    // null when the session has no operator.
                    var rigaVendita = new RigaVendita()
                    {
                        Id = riga.Id,
                        Uscita = 1,
                        Aliquota = riga.Aliquota,
                        IdProdotto = riga.IdProdotto,
                        IdVendita =  PresaComanda.Instance.Id,
                        Nome = riga.Nome,
                        Prezzo = riga.Prezzo,
                        Quantita = riga.Quantita,
                        Reparto = riga.Reparto,
                        UsaComeCoperto = true,
                        IdOperatore = Sessione.Operatore?.Id 
                    };

                    // Rows go into the shared order's Dettaglio before OrdinaAsync runs; nothing
                    // here removes them if the send fails.
                    PresaComanda.Instance.Dettaglio.Add(rigaVendita, 1);

                }




                var result = await PresaComanda.OrdinaAsync();
                if (result.IsSuccess)
                {
                    // On success the whole navigation stack returns to its root page, and the
                    // loading dialog is hidden after that.
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PopToRootAsync();

                    UserDialogs.Instance.HideLoading();

                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    // On failure the page stays open with the message shown.
                    await UserDialogs.Instance.AlertAsync(result.Message);
                }
            }
            catch (System.Exception ex)
            {
                // Any exception while adding rows or sending is shown as an alert, and the page
                // stays open.
                UserDialogs.Instance.HideLoading();
                await UserDialogs.Instance.AlertAsync(ex.Message);
            }

        }
    }
}
