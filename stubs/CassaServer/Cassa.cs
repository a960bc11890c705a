// Stand-in for the till server ("cassa"), which can't be had here: its in-memory state and what
// each request does to it, through the rules of Zennebex.Cassa.Domain. One instance per server.
using Newtonsoft.Json;
using Zennebex.Cassa.Domain;

namespace CassaServer
{
    /// <summary>
    /// The operator as the app reads it (Zennebex.Servizio.Infrastructure.Operatore).
    /// </summary>
    public class Operatore
    {
        public int Id { get; set; }
        public string Nome { get; set; }
        public bool IsAdmin { get; set; }
    }

    public class OperatoreDati : Operatore
    {
        public string Pin { get; set; }
    }

    /// <summary>
    /// The seed read from dati.json.
    /// </summary>
    public class Dati
    {
        public List<OperatoreDati> Operatori { get; set; } = new List<OperatoreDati>();
        public List<ServizioTavolo> Tavoli { get; set; } = new List<ServizioTavolo>();
        public List<Categoria> Categorie { get; set; } = new List<Categoria>();
        public List<Prodotto> Prodotti { get; set; } = new List<Prodotto>();
        public List<Ingrediente> Ingredienti { get; set; } = new List<Ingrediente>();
        public List<AssociazioneIngredienteProdotto> AssociazioniIngredienti { get; set; } = new List<AssociazioneIngredienteProdotto>();
        public List<Impasto> Impasti { get; set; } = new List<Impasto>();
        public List<AssociazioneImpastoProdotto> AssociazioniImpasti { get; set; } = new List<AssociazioneImpastoProdotto>();
        public List<OpzioneProdotto> Opzioni { get; set; } = new List<OpzioneProdotto>();
        public List<OpzioneProdottoValore> Valori { get; set; } = new List<OpzioneProdottoValore>();
        public List<AssociazioneOpzioneProdotto> AssociazioniOpzioni { get; set; } = new List<AssociazioneOpzioneProdotto>();
        public List<Stampante> Stampanti { get; set; } = new List<Stampante>();
        public List<string> Orari { get; set; } = new List<string>();
        public ConfigurazioneGeneraleV2 Configurazione { get; set; } = new ConfigurazioneGeneraleV2();
    }

    /// <summary>
    /// The fields of every request that pririto.Requests sends (AccediRequest, OccupaTavoloRequest,
    /// EliminaArrivoTavoloRequest, LiberaTavoloRequest, AggiungiComandaRequest, AggiungiDiNuovoRequest,
    /// EliminaRigaVenditaRequest, CambiaTotaleRequest, SegueUscitaRequest, ChiediPrecontoRequest,
    /// RistampaComandaRequest, AliasTavoloRequest): each one fills its own.
    /// </summary>
    public class Richiesta
    {
        public string Pin { get; set; }
        public string IdTavolo { get; set; }
        public string IdVendita { get; set; }
        public string IdRiga { get; set; }
        public string IdProdotto { get; set; }
        public int? IdOperatore { get; set; }
        public int Coperti { get; set; }
        public bool Incompleto { get; set; }
        public string Motivo { get; set; }
        public List<RigaVendita> Righe { get; set; } = new List<RigaVendita>();
        public bool AttendiSegueUscita { get; set; }
        public decimal Quantita { get; set; }
        public bool AlTavolo { get; set; }
        public bool Bicchiere { get; set; }
        public decimal Totale { get; set; }
        public int Uscita { get; set; }
        public List<string> Stampanti { get; set; }
        public string Nome { get; set; }
    }

    /// <summary>
    /// A refused request: the message is what the waiter reads; Stato is the HTTP status used
    /// where the client takes the message from a non-2xx body.
    /// </summary>
    public class ErroreCassa : Exception
    {
        public ErroreCassa(string messaggio, int stato = 400) : base(messaggio) { Stato = stato; }
        public int Stato { get; }
    }

    public class Cassa
    {
        /// <summary>
        /// The device sends its own clock's time of the last read, so changes this close before it
        /// are sent again rather than lost.
        /// </summary>
        public const int TolleranzaSecondi = 5;

        private readonly object _lock = new object();
        private readonly Dictionary<string, VenditaAperta> _vendite = new Dictionary<string, VenditaAperta>();

        public Cassa(string percorso)
        {
            Dati = JsonConvert.DeserializeObject<Dati>(File.ReadAllText(percorso));
        }

        public Dati Dati { get; }
        /// <summary>
        /// Every reprint: which printer got which sale's ticket.
        /// </summary>
        public List<(string IdStampante, string IdVendita)> Ristampe { get; } = new List<(string, string)>();
        public List<WebHookSubscription> Iscrizioni { get; } = new List<WebHookSubscription>();

        /// <summary>
        /// Runs one request under the lock and serializes its answer there too, so no other request
        /// changes the state while it is read.
        /// </summary>
        public string Json(Func<object> azione)
        {
            lock (_lock)
            {
                return JsonConvert.SerializeObject(azione());
            }
        }

        public Operatore Accedi(string pin)
        {
            var o = Dati.Operatori.FirstOrDefault(x => !string.IsNullOrEmpty(pin) && x.Pin == pin.Trim());
            if (o == null) throw new ErroreCassa("PIN NON VALIDO", 401);
            return new Operatore { Id = o.Id, Nome = o.Nome, IsAdmin = o.IsAdmin };
        }

        public List<ServizioTavolo> Aggiornamento(DateTime dal)
        {
            return Dati.Tavoli.Where(x => x.DataModifica.AddSeconds(TolleranzaSecondi) > dal).ToList();
        }

        public ServizioTavolo Tavolo(string id, int stato = 400)
        {
            return Dati.Tavoli.FirstOrDefault(x => x.Id == id) ?? throw new ErroreCassa($"TAVOLO {id} NON TROVATO", stato);
        }

        public VenditaAperta Vendita(string id, int stato = 400)
        {
            if (id != null && _vendite.TryGetValue(id, out var v)) return v;
            throw new ErroreCassa("VENDITA NON TROVATA", stato);
        }

        /// <summary>
        /// The table's open sale, or null.
        /// </summary>
        public VenditaAperta VenditaDelTavolo(string idTavolo)
        {
            var t = Tavolo(idTavolo, 404);
            return t.IdVendita != null && _vendite.TryGetValue(t.IdVendita, out var v) ? v : null;
        }

        public ServizioTavolo RegistraArrivo(Richiesta r)
        {
            var t = Tavolo(r.IdTavolo);
            if (!string.IsNullOrEmpty(t.IdVendita)) throw new ErroreCassa($"IL TAVOLO {t.Id} E' GIA' OCCUPATO");
            if (r.Coperti <= 0) throw new ErroreCassa("INSERIRE IL NUMERO DI COPERTI");
            // A second arrival on the same table changes the covers and keeps the first time.
            t.Accomoda(r.Coperti, t.Stato == StatoTavolo.Arrivato ? t.IdOrario : null);
            t.Incompleto = r.Incompleto;
            return t;
        }

        public List<ServizioTavolo> Arrivi => Dati.Tavoli.Where(x => x.Stato == StatoTavolo.Arrivato).ToList();

        public ServizioTavolo EliminaArrivo(Richiesta r)
        {
            var t = Tavolo(r.IdTavolo);
            if (!string.IsNullOrEmpty(t.IdVendita)) throw new ErroreCassa($"IL TAVOLO {t.Id} HA UNA COMANDA APERTA");
            ServizioTavoloExtensions.Libera(t);
            t.Incompleto = false;
            return t;
        }

        public VenditaAperta OrdinaAlTavolo(VenditaAperta v)
        {
            var t = Tavolo(v.IdTavolo);
            if (!string.IsNullOrEmpty(t.IdVendita)) throw new ErroreCassa($"IL TAVOLO {t.Id} HA GIA' UNA COMANDA APERTA");
            if (t.Stato == StatoTavolo.Unito) throw new ErroreCassa($"IL TAVOLO {t.Id} E' UNITO AL {t.IdPadre}");
            Apri(v, TipoServizio.Tavolo);
            // The first course goes to the kitchen at once, the others wait for their segue.
            foreach (var riga in v.Righe.AlViaPrimaUscita()) riga.DataAlVia = DateTime.Now;
            // An arrival's time is kept; a free table gets the current time.
            t.Occupa(v.Coperti, v.Id, t.IdOrario, t.Nome);
            v.IdOrario = t.IdOrario;
            Console.WriteLine($"COMANDA n. {v.Numero} tavolo {t.Id}: {v.Righe.Count} righe, {v.Coperti} coperti");
            return v;
        }

        public VenditaAperta OrdinaAsporto(VenditaAperta v)
        {
            Apri(v, v.Tipo == TipoServizio.Domicilio ? TipoServizio.Domicilio : TipoServizio.Asporto);
            foreach (var riga in v.Righe) riga.DataAlVia = DateTime.Now;
            Console.WriteLine($"ASPORTO n. {v.Numero} per {v.Cliente?.Denominazione} ore {v.IdOrario ?? "adesso"}: {v.Righe.Count} righe");
            return v;
        }

        private void Apri(VenditaAperta v, TipoServizio tipo)
        {
            if (string.IsNullOrWhiteSpace(v.Id)) v.Id = IdGenerator.NewId();
            if (_vendite.ContainsKey(v.Id)) throw new ErroreCassa("COMANDA GIA' RICEVUTA");
            var righe = v.Righe ?? new List<RigaVendita>();
            if (righe.Count == 0) throw new ErroreCassa("LA COMANDA E' VUOTA");
            v.Tipo = tipo;
            v.Numero = _vendite.Values.Where(x => x.Tipo == tipo).Select(x => x.Numero).DefaultIfEmpty(0).Max() + 1;
            v.Righe = new List<RigaVendita>();
            Accogli(v, righe, false);
            v.Coperti = v.Righe.Coperti();
            v.DataModifica = DateTime.Now;
            _vendite.Add(v.Id, v);
        }

        /// <summary>
        /// Appends one batch of lines (one IdComanda) to the sale; a line already there is skipped.
        /// The sale's lines stay in course order, each course's lines in the order they came.
        /// </summary>
        private void Accogli(VenditaAperta v, IEnumerable<RigaVendita> righe, bool alVia)
        {
            var ora = DateTime.Now;
            var idComanda = IdGenerator.NewId();
            foreach (var riga in righe)
            {
                if (string.IsNullOrWhiteSpace(riga.Id)) riga.Id = IdGenerator.NewId();
                if (v.Righe.Any(x => x.Id == riga.Id)) continue;
                riga.IdVendita = v.Id;
                riga.IdComanda = idComanda;
                riga.IdOperatore = riga.IdOperatore ?? v.IdOperatore;
                riga.Linea = v.Righe.Count + 1;
                riga.DataInvioAiReparti = ora;
                riga.DataAlVia = alVia ? ora : (DateTime?)null;
                v.Righe.Add(riga);
            }
            v.Righe = v.Righe.OrderBy(x => x.Uscita).ToList();
        }

        /// <summary>
        /// After the lines change: covers from the valid cover lines; the table is occupied again
        /// (a pre-bill no longer holds) with those covers.
        /// </summary>
        private void Modificata(VenditaAperta v)
        {
            v.Coperti = v.Righe.Coperti();
            v.DataModifica = DateTime.Now;
            var t = Dati.Tavoli.FirstOrDefault(x => x.Id == v.IdTavolo && x.IdVendita == v.Id);
            if (t == null) return;
            v.Preconto = false;
            t.Occupa(v.Coperti, v.Id, t.IdOrario, t.Nome);
        }

        public VenditaAperta Aggiungi(Richiesta r)
        {
            var v = r.IdVendita == null && r.IdTavolo != null ? VenditaDelTavolo(r.IdTavolo) : Vendita(r.IdVendita);
            if (v == null) throw new ErroreCassa($"NESSUNA COMANDA APERTA SUL TAVOLO {r.IdTavolo}");
            if (r.Righe == null || r.Righe.Count == 0) throw new ErroreCassa("NESSUN PRODOTTO DA AGGIUNGERE");
            // Lines held for the segue wait without DataAlVia.
            Accogli(v, r.Righe, !r.AttendiSegueUscita);
            Modificata(v);
            return v;
        }

        public RigaVendita Riordina(Richiesta r)
        {
            var v = Vendita(r.IdVendita);
            var p = Dati.Prodotti.FirstOrDefault(x => x.Id == r.IdProdotto) ?? throw new ErroreCassa("PRODOTTO NON TROVATO");
            if (r.Quantita <= 0) throw new ErroreCassa("QUANTITA' NON VALIDA");
            var bicchiere = r.Bicchiere && p.UsaComeBicchiere;
            var riga = new RigaVendita
            {
                IdProdotto = p.Id,
                IdOperatore = r.IdOperatore ?? v.IdOperatore,
                Nome = p.Nome,
                Quantita = r.Quantita,
                Prezzo = bicchiere ? p.PrezzoVenditaBicchiereIvato : p.PrezzoVenditaIvato,
                Bicchiere = bicchiere,
                AlTavolo = r.AlTavolo,
                Aliquota = p.IvaVendita?.Aliquota ?? 10,
                Natura = p.IvaVendita?.Natura,
                Reparto = p.Reparto ?? 1,
                // It goes out with the course being served.
                Uscita = v.Righe.UltimaUscitaPreparata(),
                UsaComeCoperto = p.UsaComeCoperto,
                PesoVariabile = p.PesoVariabile,
                PrezzoVariabile = p.PrezzoVariabile,
                DaConfermare = p.PesoVariabile || p.PrezzoVariabile
            };
            Accogli(v, new[] { riga }, true);
            Modificata(v);
            return riga;
        }

        public RigaVendita Elimina(Richiesta r, bool eliminata)
        {
            var v = Vendita(r.IdVendita);
            var riga = v.Righe.FirstOrDefault(x => x.Id == r.IdRiga) ?? throw new ErroreCassa("RIGA NON TROVATA");
            riga.Eliminata = eliminata;
            riga.DataModifica = DateTime.Now;
            Modificata(v);
            return riga;
        }

        public VenditaAperta CambiaTotale(Richiesta r)
        {
            var v = Vendita(r.IdVendita);
            if (r.Totale < 0) throw new ErroreCassa("TOTALE NON VALIDO");
            v.CambiaTotale(r.Totale);
            v.DataModifica = DateTime.Now;
            return v;
        }

        public List<RigaVendita> Segue(Richiesta r)
        {
            var v = Vendita(r.IdVendita);
            var righe = v.Righe.AlVia(r.Uscita).ToList();
            if (righe.Count == 0) throw new ErroreCassa($"NESSUN PRODOTTO DA PREPARARE FINO ALLA {r.Uscita}^ USCITA");
            var ora = DateTime.Now;
            foreach (var riga in righe) riga.DataAlVia = ora;
            v.DataModifica = ora;
            Console.WriteLine($"SEGUE {r.Uscita}^ USCITA comanda n. {v.Numero} tavolo {v.IdTavolo}: {righe.Count} righe");
            return righe;
        }

        public ServizioTavolo Preconto(Richiesta r)
        {
            var t = Tavolo(r.IdTavolo);
            var v = VenditaDelTavolo(t.Id) ?? throw new ErroreCassa($"NESSUNA COMANDA APERTA SUL TAVOLO {t.Id}");
            v.Preconto = true;
            v.DataModifica = DateTime.Now;
            t.Preconto(v.Coperti, v.IdOrario, t.Nome);
            Console.WriteLine($"PRECONTO tavolo {t.Id}: totale {v.Totale:0.00}");
            return t;
        }

        /// <summary>
        /// No printer named means every printer that is not switched off.
        /// </summary>
        public List<string> Ristampa(string idVendita, Richiesta r)
        {
            var v = Vendita(idVendita, 404);
            var stampanti = r.Stampanti == null || r.Stampanti.Count == 0
                ? Dati.Stampanti.Where(x => !x.Disattivata).ToList()
                : r.Stampanti.Select(id => Dati.Stampanti.FirstOrDefault(x => x.Id == id) ?? throw new ErroreCassa($"STAMPANTE {id} NON TROVATA", 404)).ToList();
            foreach (var s in stampanti)
            {
                Ristampe.Add((s.Id, v.Id));
                Console.WriteLine($"RISTAMPA comanda n. {v.Numero} tavolo {v.IdTavolo} su {s.Nome}");
            }
            return stampanti.Select(x => x.Id).ToList();
        }

        public ServizioTavolo Alias(Richiesta r)
        {
            var t = Tavolo(r.IdTavolo, 404);
            t.Nome = string.IsNullOrWhiteSpace(r.Nome) ? null : r.Nome.Trim();
            t.DataModifica = DateTime.Now;
            return t;
        }

        public List<VenditaAperta> Asporti => _vendite.Values.Where(x => x.Tipo != TipoServizio.Tavolo).OrderBy(x => x.Numero).ToList();

        public WebHookSubscription Registra(WebHookSubscription s)
        {
            Iscrizioni.RemoveAll(x => x.DeviceId == s.DeviceId);
            Iscrizioni.Add(s);
            return s;
        }
    }
}
