/*
 * Holds the single in-progress takeaway order as a lazily created singleton: customer, time slot,
 * kitchen and delivery notes, and rows grouped by course in Dettaglio. Unlike the table order it
 * always has an Id, generated in the constructor and again on every Reset. Nuova only calls Reset
 * and writes nothing to LiteDB. Recupera still looks up an open sale in LiteDB by IdTavolo and
 * either recovers it or discards it. OrdinaAsync posts the whole order as a takeaway sale, and
 * AggiungiAsync adds rows to IdVendita; both reset on success.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using pririto.Requests;
using pririto.Services;

using LiteDB;

using Zennebex.Cassa.Domain;
using Zennebex.Servizio.Infrastructure;

using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace pririto.Models
{
    public class PresaComandaAsporto : ObservableObject
    {
        private static readonly Lazy<PresaComandaAsporto> lazy = new Lazy<PresaComandaAsporto>(() => new PresaComandaAsporto());
        private TipoServizio _tipo;
        private string _id;
        private string _idOrario;
        public static PresaComandaAsporto Instance => lazy.Value;

        public DettaglioComandaAsportoViewModel Dettaglio { get; set; } = new DettaglioComandaAsportoViewModel();

        private PresaComandaAsporto()
        {
            Tipo = TipoServizio.Asporto;
            Cliente = new Anagrafica();

            // _id is still null at this point, so every new instance receives a fresh Id.
            if (string.IsNullOrWhiteSpace(Id))
            {
                Id = IdGenerator.NewId();
            }
        }

        public TipoServizio Tipo
        {
            get => _tipo;
            set => SetProperty(ref _tipo, value);
        }

        public string Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        public string IdOrario
        {
            get => _idOrario;
            set => SetProperty(ref _idOrario, value);
        }

        private string _notaCucina;
        public string NotaCucina
        {
            get => _notaCucina;
            set => SetProperty(ref _notaCucina, value);
        }

        private string _notaFattorino;
        public string NotaFattorino
        {
            get => _notaFattorino;
            set => SetProperty(ref _notaFattorino, value);
        }

        /// <summary>
        /// Plain property with no change notification, and Reset does not clear it.
        /// </summary>
        public string IdVendita { get; set; }

        /// <summary>
        /// Being async void, control returns to the caller at the action sheet. id_tavolo is used
        /// only for the lookup and is not stored. With no stored sale, or when a new order is
        /// chosen, Reset gives a new Id and empties the customer and notes.
        /// </summary>
        public static async void Recupera(string id_tavolo, string id_vendita)
        {
            Instance.IdVendita = id_vendita;
            Instance.Dettaglio.Clear();

            bool conferma_recupero = false;

            var vendita = Engine.Instance.LiteDb.GetCollection<VenditaAperta>().FindOne(x => x.IdTavolo == id_tavolo);

            if (vendita == null)
            {
                PresaComandaAsporto.Nuova();

                return;
            }

            // Set before the sheet; if the user chooses a new order, Reset replaces it.
            Instance.Id = vendita.Id;
            var righe = Engine.Instance.LiteDb.GetCollection<RigaVendita>().Find(x => x.IdVendita == vendita.Id).ToList();
            if (righe.Count > 0)
            {
                string response = await Application.Current.MainPage.DisplayActionSheet("HAI UNA COMANDA SU QUESTO TAVOLO. VUOI RECUPERARLA?", null, null, "RECUPERA COMANDA", "CREA NUOVA COMANDA");
                if (response != "CREA NUOVA COMANDA")
                {
                    conferma_recupero = true;
                }
            }

            if (conferma_recupero)
            {
                Instance.Id = vendita.Id;
                foreach (var item in righe.GroupBy(x => x.Uscita).OrderBy(x => x.Key).ToList())
                {
                    // An empty course is added for each stored course in ascending order before
                    // its rows; the row Add here takes no course argument.
                    Instance.Dettaglio.Add(new UscitaVenditaViewModel { Uscita = item.Key });
                    foreach (var riga in item)
                    {
                        Instance.Dettaglio.Add(riga);
                    }
                }
            }
            else
            {
                // Discards the stored sale and rows; Nuova then clears only the in-memory order.
                Engine.Instance.LiteDb.GetCollection<VenditaAperta>().Delete(vendita.Id);
                Engine.Instance.LiteDb.GetCollection<RigaVendita>().DeleteMany(x => x.IdVendita == vendita.Id);
                PresaComandaAsporto.Nuova();
            }
        }

        /// <summary>
        /// A new Id each time, so the next order does not reuse the Id just sent. Cliente becomes
        /// an empty Anagrafica, not null.
        /// </summary>
        public static void Reset()
        {
            Instance.Id = IdGenerator.NewId();
            Instance.Dettaglio.Clear();
            Instance.Cliente = new Anagrafica();
            Instance.IdOrario = null;
            Instance.NotaCucina = null;
            Instance.NotaFattorino = null;
        }

        public static void Nuova()
        {
            PresaComandaAsporto.Reset();
        }

        private Anagrafica _cliente;
        public Anagrafica Cliente
        {
            get => _cliente;
            set => SetProperty(ref _cliente, value);
        }

        /// <summary>
        /// Tipo is the singleton's value, Asporto from the constructor. On success only the
        /// in-memory order is reset, and no local LiteDB records are deleted, unlike AggiungiAsync.
        /// </summary>
        public static async Task<OperationResult> OrdinaAsync()
        {
            VenditaAperta vendita = new VenditaAperta
            {
                Id = Instance.Id,
                Righe = Instance.Dettaglio.SelectMany(x => x.Righe).ToList(),
                IdOperatore = Sessione.Operatore?.Id,
                Cliente = Instance.Cliente,
                IdOrario = Instance.IdOrario,
                Tipo = PresaComandaAsporto.Instance.Tipo,
                NotaCucina = Instance.NotaCucina,
                NotaFattorino = Instance.NotaFattorino
            };

            var op = await RestManager.OrdinaDaAsportoAsync(vendita);

            if (op.IsSuccess)
            {
                PresaComandaAsporto.Reset();
            }

            return op;
        }

        /// <summary>
        /// Rows go to IdVendita. Cleanup deletes local records under Id, which after Recupera holds
        /// the recovered sale's Id.
        /// </summary>
        public static async Task<OperationResult> AggiungiAsync(bool attendi_segue)
        {
            var op = await RestManager.AggiungiAsync(new AggiungiComandaRequest
            {
                IdVendita = Instance.IdVendita,
                Righe = Instance.Dettaglio.SelectMany(x => x.Righe).ToList(),
                AttendiSegueUscita = attendi_segue
            });

            if (op.IsSuccess)
            {
                Engine.Instance.LiteDb.GetCollection<VenditaAperta>().Delete(Instance.Id);
                Engine.Instance.LiteDb.GetCollection<RigaVendita>().DeleteMany(x => x.IdVendita == Instance.Id);
                Reset();
            }

            return op;
        }
    }
}
