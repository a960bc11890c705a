/*
 * Holds the single in-progress table order as a lazily created singleton, with its rows grouped by
 * course in Dettaglio. Recupera loads or starts the open sale for a table from local LiteDB,
 * asking the user whether to recover stored rows. Nuova writes a fresh VenditaAperta and points
 * the singleton at it. OrdinaAsync sends the rows as a new table order, and AggiungiAsync adds
 * them to an existing sale; on success both delete the local sale and rows and call Reset.
 * Dettaglio.Add stamps rows with Instance.Id, so Id must be set before rows are added.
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
    public class PresaComanda : ObservableObject
    {
        /// <summary>
        /// Lazy in its default mode builds the instance once, even when first accessed from several
        /// threads at the same time.
        /// </summary>
        private static readonly Lazy<PresaComanda> lazy = new Lazy<PresaComanda>(() => new PresaComanda());
        private TipoServizio _tipo;
        private string _id;
        private string _idTavolo;
        public static PresaComanda Instance => lazy.Value;

        public DettaglioComandaViewModel Dettaglio { get; set; } = new DettaglioComandaViewModel();

        private PresaComanda()
        {
            Tipo = TipoServizio.Tavolo;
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

        /// <summary>
        /// Plain property with no change notification; AggiungiAsync sends it, while Id keys the
        /// local store. Reset leaves it unchanged.
        /// </summary>
        public string IdVendita { get; set; }

        public string IdTavolo
        {
            get => _idTavolo;
            set => SetProperty(ref _idTavolo, value);
        }

        /// <summary>
        /// Being async void, callers cannot await it or catch its exceptions, and control returns
        /// to them at the action sheet, before Dettaglio is refilled.
        /// </summary>
        public static async void Recupera(string id_tavolo, string id_vendita)
        {
            Instance.IdTavolo = id_tavolo;
            Instance.IdVendita = id_vendita;
            Instance.Dettaglio.Clear();

            bool conferma_recupero = false;

            var vendita = Engine.Instance.LiteDb.GetCollection<VenditaAperta>().FindOne(x => x.IdTavolo == id_tavolo);

            if (vendita == null)
            {
                Nuova(id_tavolo);
                return;
            }

            Instance.Id = vendita.Id;
            var righe = Engine.Instance.LiteDb.GetCollection<RigaVendita>().Find(x => x.IdVendita == vendita.Id).ToList();
            // A stored sale with no rows is not offered for recovery. It is discarded like a
            // refused one; a dismissed sheet keeps and recovers it.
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
                // Courses are grouped and sorted ascending. Each empty course is added first, then
                // Dettaglio.Add re-upserts each row with IdVendita taken from Instance.Id, set
                // just above, and files it under that course.
                foreach (var item in righe.GroupBy(x => x.Uscita).OrderBy(x => x.Key).ToList())
                {
                    Instance.Dettaglio.Add(new UscitaVenditaViewModel { Uscita = item.Key });
                    foreach (var riga in item)
                    {
                        Instance.Dettaglio.Add(riga, item.Key);
                    }
                }
            }
            else
            {
                // Removes the stored sale and all its rows, so a later Recupera for this table no
                // longer finds them.
                Engine.Instance.LiteDb.GetCollection<VenditaAperta>().Delete(vendita.Id);
                Engine.Instance.LiteDb.GetCollection<RigaVendita>().DeleteMany(x => x.IdVendita == vendita.Id);
                Nuova(id_tavolo);
            }
        }

        public static void Reset()
        {
            Instance.Id = null;
            Instance.IdTavolo = null;
            Instance.Dettaglio.Clear();
        }

        /// <summary>
        /// Reads Sessione.Operatore.Id directly, so a null operator throws here, unlike
        /// OrdinaAsync, which uses ?.
        /// </summary>
        public static void Nuova(string id_tavolo)
        {
            Instance.Dettaglio.Clear();
            var vendita = new VenditaAperta
            {
                Id = IdGenerator.NewId(),
                IdTavolo = id_tavolo,
                IdOperatore = Sessione.Operatore.Id,
                Tipo = TipoServizio.Tavolo
            };
            Engine.Instance.LiteDb.GetCollection<VenditaAperta>().Insert(vendita);
            Instance.Id = vendita.Id;
            Instance.IdTavolo = vendita.IdTavolo;
        }

        public static async Task<OperationResult> OrdinaAsync()
        {
            VenditaAperta vendita = new VenditaAperta();
            vendita.Id = Instance.Id;
            vendita.Tipo = TipoServizio.Tavolo;
            // Rows are flattened in Dettaglio order, so lower courses come first.
            vendita.Righe = Instance.Dettaglio.SelectMany(x => x.Righe).ToList();
            vendita.IdOperatore = Sessione.Operatore?.Id;
            vendita.IdTavolo = Instance.IdTavolo;

            var op = await RestManager.OrdinaAlTavoloAsync(vendita);
            // On failure the local sale and rows are kept, so Recupera can offer them again.
            if (op.IsSuccess)
            {
                Engine.Instance.LiteDb.GetCollection<VenditaAperta>().Delete(vendita.Id);
                Engine.Instance.LiteDb.GetCollection<RigaVendita>().DeleteMany(x => x.IdVendita == vendita.Id);
                Reset();
            }

            return op;
        }

        /// <summary>
        /// attendi_segue is sent as AttendiSegueUscita. Rows go to the sale in IdVendita, while
        /// local cleanup deletes the records keyed by Id.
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
