/*
 * Lets the user count cover products for an already open sale and send them to the server as an
 * addition to that sale. The constructor wires the commands and starts Load, which fills Coperti
 * from products flagged UsaComeCoperto in the local LiteDb store. Quantita mirrors the selected
 * row's count, and the plus and minus commands change both together. Conferma checks the selection
 * and the total, posts the rows with a count above zero through RestManager.AggiungiAsync and, on
 * success, deletes the sale and its lines from LiteDb before closing the modal.
 */
using pririto.Models;
using pririto.Requests;
using pririto.Services;
using Zennebex.Cassa.Domain;
using Zennebex.Servizio.Infrastructure;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace pririto.ViewModel
{
    public class AggiungiCopertiPageViewModel : ObservableObject
    {


        /// <summary>
        /// One row per cover product; each row's own Quantita is what gets sent, not the shared
        /// Quantita.
        /// </summary>
        public ObservableCollection<AggiungiCopertoModel> Coperti { get; set; } = new ObservableCollection<AggiungiCopertoModel>();

        AggiungiCopertoModel _copertoSelezionato;
        int _quantita;
        /// <summary>
        /// vendita must not be null, since Load reads its Id straight away.
        /// </summary>
        public AggiungiCopertiPageViewModel(VenditaAperta vendita)
        {
            ChiudiPopUp = CommandFactory.Create(ExecuteChiudiPopUp);
            // Ignored with no selection; otherwise both counters go up together, so a row at 2
            // shown as 2 becomes 3 and 3.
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

                // Neither counter may go below zero: if either is already 0 nothing changes, so a
                // shown 0 with a row at 2 leaves both as they are.
                if (Quantita == 0 || CopertoSelezionato.Quantita == 0)
                {
                    return;
                }

                Quantita -= 1;
                CopertoSelezionato.Quantita -= 1;
            });


            Vendita = vendita;

            Load(Vendita.Id);
        }

        public VenditaAperta Vendita { get; set; }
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

        public void Load(string idVendita)
        {
            Quantita = 0;
            // Covers are read on a background task and added on the main thread, so Coperti can
            // still be empty right after the constructor returns.
            Task.Factory.StartNew(() =>
            {
                var prodotti = Engine.Instance.LiteDb.GetCollection<Prodotto>()
                    .Find(x => x.UsaComeCoperto).ToList();
                foreach (var item in prodotti)
                {
                    // Each row gets a fresh Id, Uscita 1 and count 0; Aliquota falls back to 10
                    // without IvaVendita and Reparto to 1 when null. Coperti is not cleared first,
                    // so every call appends another set.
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
        /// Copies the newly selected row's count into Quantita, or 0 when nothing is selected or
        /// the row is at zero.
        /// </summary>
        public void ExecuteSelezionaCoperto()
        {
            if (CopertoSelezionato != null && CopertoSelezionato.Quantita > 0)
            {
                Quantita = CopertoSelezionato.Quantita.ToInt(); ;
                return;
            }
            Quantita = 0;
        }

        public ICommand Conferma => CommandFactory.Create(ExecuteConferma);
        public async void ExecuteConferma()
        {
            // The total spans all rows, so rows counted before switching selection still count.
            var tot = Coperti.Sum(x => x.Quantita).ToInt();
            if (CopertoSelezionato == null)
            {

                // With no selection a single row is picked automatically; with several rows the
                // user must choose, even if the total is already above zero.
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
            // Gives the loading dialog a moment to show before the work starts.
            await Task.Delay(100);

            try
            {


                var request = new AggiungiComandaRequest();
                request.IdVendita = Vendita.Id;
                foreach (var riga in Coperti)
                {
                    // Rows at zero are left out; each sent line keeps the Id made in Load and is
                    // flagged as a cover.
                    if (riga.Quantita > 0)
                    {
                        request.Righe.Add(new RigaVendita()
                        {
                            Id = riga.Id,
                            Uscita = riga.Uscita,
                            Aliquota = riga.Aliquota,
                            IdProdotto = riga.IdProdotto,
                            Nome = riga.Nome,
                            Prezzo = riga.Prezzo,
                            Quantita = riga.Quantita,
                            Reparto = riga.Reparto,
                            UsaComeCoperto = true                            
                        });
                    }
                }

                var result = await RestManager.AggiungiAsync(request);
                if (result.IsSuccess)
                {
                    // The local copy of the sale and all its lines are removed only after the
                    // server accepts the request.
                    Engine.Instance.LiteDb.GetCollection<VenditaAperta>().Delete(Vendita.Id);
                    Engine.Instance.LiteDb.GetCollection<RigaVendita>()
                        .DeleteMany(x => x.IdVendita == Vendita.Id);
                    await Application.Current.MainPage.Navigation.PopModalAsync();
                    UserDialogs.Instance.HideLoading();

                }
                else
                {
                    // The modal stays open on failure, so the counts can be sent again.
                    UserDialogs.Instance.HideLoading();
                    await UserDialogs.Instance.AlertAsync(result.Message);
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                await UserDialogs.Instance.AlertAsync(ex.Message);
            }

        }

        public ICommand ChiudiPopUp { get; set; }
        /// <summary>
        /// Closes the modal without sending anything or touching LiteDb.
        /// </summary>
        public async Task ExecuteChiudiPopUp()
        {
            await Application.Current.MainPage.Navigation.PopModalAsync();
        }

    }
}
