/*
 * Extension methods over sale lines and sales. Most line queries start from Valide, which drops
 * Eliminata lines, then narrow by send date, IdComanda, Uscita or DataAlVia, and return a ToList
 * snapshot that later changes to the source do not affect. Discount helpers clear a
 * ScontoMaggiorazione list before adding one entry, so a new discount replaces the old one rather
 * than stacking on it. Conversions copy an open sale into a closed one and a closed sale into a
 * suspended one or into receipts. They fill header fields and copy lines, payments and discounts
 * one item at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zennebex.Cassa.Domain
{
    public static class VenditaExtensions
    {
        /// <summary>
        /// Sums Quantita over non-deleted lines flagged UsaComeCoperto, then applies ToInt. For
        /// example, flagged lines of 2 and 3 plus a deleted flagged line of 4 give 5.
        /// </summary>
        public static int Coperti(
          this IEnumerable<RigaVendita> source)
        {
            return Valide(source).Where(x => x.UsaComeCoperto).Sum(x => x.Quantita).ToInt();
        }
        /// <summary>
        /// Drops every sale-level adjustment; line-level lists are untouched.
        /// </summary>
        public static void AnnullaSconto(
      this IVendita source)
        {
            source.ScontoMaggiorazione.Clear();
        }

        /// <summary>
        /// Replaces the sale's adjustments with one fixed SCONTO equal to SubTotale minus totale.
        /// SubTotale 50 and totale 45 give Importo 5. A totale above SubTotale gives a negative
        /// Importo that is still typed SCONTO.
        /// </summary>
        public static void CambiaTotale(
          this VenditaAperta source,
          decimal totale)
        {
            source.ScontoMaggiorazione.Clear();
            var importo = source.SubTotale - totale;
            source.ScontoMaggiorazione.Add(new ScontoMaggiorazione()
            {
                Importo = importo,
                Tipo = TipoScontoMaggiorazione.SCONTO
            });

        }

        /// <summary>
        /// Replaces the sale's adjustments with a single percentage SCONTO. Called without an
        /// argument, it sets Percentuale to 100.
        /// </summary>
        public static void ApplicaScontoPercentuale(
          this VenditaChiusa source,
          int percentuale = 100)
        {
            source.ScontoMaggiorazione.Clear();
            source.ScontoMaggiorazione.Add(new ScontoMaggiorazione()
            {
                Percentuale = percentuale,
                Tipo = TipoScontoMaggiorazione.SCONTO
            });
        }

        /// <summary>
        /// Gives every line, deleted ones included, exactly one 100 percent SCONTO, discarding the
        /// discounts it already had.
        /// </summary>
        public static void SegnaComeOmaggio(
          this IEnumerable<RigaVendita> source)
        {
            foreach (var item in source)
            {
                item.ScontoMaggiorazione.Clear();
                item.ScontoMaggiorazione.Add(new ScontoMaggiorazione()
                {
                    Percentuale = 100,
                    Tipo = TipoScontoMaggiorazione.SCONTO
                });
            }

        }

        /// <summary>
        /// Empties each line's own adjustment list, deleted lines included; sale-level adjustments
        /// stay.
        /// </summary>
        public static void AnnullaSconto(
          this IEnumerable<RigaVendita> source)
        {
            foreach (var item in source)
            {
                item.ScontoMaggiorazione.Clear();
            }
        }

        /// <summary>
        /// Returns the complement of Valide; together the two split the source.
        /// </summary>
        public static IEnumerable<RigaVendita> Eliminate(
            this IEnumerable<RigaVendita> source)
        {
            return source.Where(x => x.Eliminata).ToList();
        }

        public static IEnumerable<RigaVendita> Valide(
            this IEnumerable<RigaVendita> source)
        {
            return source.Where(x => !x.Eliminata).ToList();
        }

        /// <summary>
        /// Does not drop deleted lines itself, so FiltraPerComanda applies it after Valide.
        /// </summary>
        public static IEnumerable<RigaVendita> NonInviateAiReparti(
            this IEnumerable<RigaVendita> source)
        {
            return source.Where(x => !x.DataInvioAiReparti.HasValue).ToList();
        }

        /// <summary>
        /// A null or blank idcomanda selects valid lines not yet sent. Any other value selects
        /// valid lines with that IdComanda, sent or not. For lines A (sent), A (unsent) and B
        /// (unsent), "A" returns both A lines and " " returns the two unsent lines.
        /// </summary>
        public static IEnumerable<RigaVendita> FiltraPerComanda(
            this IEnumerable<RigaVendita> source, string idcomanda)
        {
            if (string.IsNullOrWhiteSpace(idcomanda))
                return source.Valide().NonInviateAiReparti();
            else
                return source.Valide().Where(x => x.IdComanda == idcomanda).ToList();

        }
        /// <summary>
        /// True when valid lines span more than one IdComanda, with null forming its own group.
        /// Lines A, A and B give two groups, so the result is true; an empty list gives false.
        /// </summary>
        public static bool HasAggiunte(
            this IEnumerable<RigaVendita> source)
        {
            var groups = source.Valide().GroupBy(x => x.IdComanda);

            return groups.Count() > 1;
        }

        /// <summary>
        /// True when no valid line has a send date, and also for an empty list.
        /// </summary>
        public static bool IsPrimoInvio(
            this IEnumerable<RigaVendita> source)
        {
            return source.Valide().All(x => x.DataInvioAiReparti == null);
        }

        /// <summary>
        /// True when at least one valid line is unsent, so it is also true when nothing has been
        /// sent. An empty list gives false.
        /// </summary>
        public static bool IsParzialmenteInviata(
            this IEnumerable<RigaVendita> source)
        {
            return !source.Valide().All(x => x.DataInvioAiReparti != null);
        }

        public static IEnumerable<RigaVendita> AlViaPrimaUscita(this IEnumerable<RigaVendita> source)
        {
            // PrimaUscita is the lowest valid course, so the <= test below keeps exactly that
            // course's lines, whether prepared or not.
            var prima_uscita = source.PrimaUscita();
            return source.Valide().Where(x => x.Uscita <= prima_uscita).ToList();
        }
        public static IEnumerable<RigaVendita> AlVia(this IEnumerable<RigaVendita> source, int? uscita = null)
        {
            // A null uscita falls back to the lowest unprepared course. With course 1 prepared and
            // courses 2 and 3 pending, the default returns the course 2 lines; passing 3 returns
            // courses 2 and 3.
            var prossima_uscita = uscita ?? source.ProssimaUscitaDaPreparare();

            return source.Valide().Where(x => x.DataAlVia == null).Where(x => x.Uscita <= prossima_uscita).ToList();
        }
        public static IEnumerable<RigaVendita> Uscita(this IEnumerable<RigaVendita> source, int uscita)
        {
            return source.Valide().Where(x => x.Uscita == uscita).ToList();
        }
        public static int PrimaUscita(this IEnumerable<RigaVendita> source)
        {
            // DefaultIfEmpty(1) makes an empty list return 1 instead of throwing, and the three
            // methods below do the same.
            return source.Valide().Select(x => x.Uscita).DefaultIfEmpty(1).Min();
        }
        public static int UltimaUscita(this IEnumerable<RigaVendita> source)
        {
            return source.Valide().Select(x => x.Uscita).DefaultIfEmpty(1).Max();
        }
        public static int ProssimaUscitaDaPreparare(this IEnumerable<RigaVendita> source)
        {
            return source.Valide().Where(x => x.DataAlVia == null).Select(x => x.Uscita).DefaultIfEmpty(1).Min();
        }
        public static int UltimaUscitaPreparata(this IEnumerable<RigaVendita> source)
        {
            // With no course marked DataAlVia, this still returns 1, so a result of 1 does not
            // prove that course 1 was prepared.
            return source.Valide().Where(x => x.DataAlVia != null).Select(x => x.Uscita).DefaultIfEmpty(1).Max();
        }

        public static bool HasDaConfermare(this IEnumerable<RigaVendita> source)
        {
            // Checks all lines, deleted ones included.
            return source.Any(x => x.DaConfermare);
        }

        public static VenditaChiusa Chiusa(this VenditaAperta vendita)
        {
            // Only the copy is written to: IdCassa is set to 1 and Registrata to true.
            var result = vendita.Copy<VenditaChiusa>();
            result.IdCassa = 1;
            result.Registrata = true;

            return result;
        }

        /// <summary>
        /// Does the same as the overload above, then appends a copy of each RiepilogoVendita to
        /// Riepiloghi. With no arguments, it matches the first overload.
        /// </summary>
        public static VenditaChiusa Chiusa(this VenditaAperta vendita, params RiepilogoVendita[] riepilogo)
        {
            var result = vendita.Copy<VenditaChiusa>();
            result.IdCassa = 1;
            result.Registrata = true;
            foreach (var r in riepilogo)
            {
                result.Riepiloghi.Add(r.Copy<RiepilogoVendita>());
            }

            return result;
        }

        public static VenditaSospesa Sospesa(this VenditaChiusa s)
        {
            var r = s.Copy<VenditaSospesa>();
            // The suspended copy gets a new Id, while IdSospeso keeps the closed sale's Id as the
            // link back to it.
            r.Id = IdGenerator.NewId();
            r.IdSospeso = s.Id;
            return r;
        }
        /// <summary>
        /// When Riepiloghi is non-empty, each summary becomes its own receipt. Its Nota becomes
        /// CodiceParlante, the summary is copied in as the only RigaVendita, and only its own
        /// payments are added; the sale's Nota and adjustments are not carried over. Every receipt
        /// carries the whole sale's Incasso, so three summaries give three receipts that each show
        /// the full amount. Otherwise a single receipt gets the sale's non-deleted lines, payments
        /// and adjustments.
        /// </summary>
        public static IEnumerable<RicevutaScontrino> GeneraRicevutaScontrino(this VenditaChiusa source)
        {
            var result = new List<RicevutaScontrino>();

            if (source.Riepiloghi.Count > 0)
            {
                foreach (var item in source.Riepiloghi)
                {
                    var r = new RicevutaScontrino();
                    r.IdVendita = source.Id;
                    r.Data = source.Data;
                    r.NumeroTavolo = source.IdTavolo;
                    r.IdOperatore = source.IdOperatore;
                    r.Incasso = source.Incasso;
                    r.NumeroVendita = source.Numero;
                    r.CodiceLotteria = source.CodiceLotteria;
                    r.CodiceParlante = item.Nota;
                    r.FuoriCassa = source.FuoriCassa;

                    r.Righe.Add(item.Copy<RigaVendita>());
                    foreach (var p in item.Pagamento)
                    {
                        r.Pagamento.Add(p.Copy<PagamentoVendita>());
                    }
                    result.Add(r);
                }
            }
            else
            {
                var r = new RicevutaScontrino();
                r.IdVendita = source.Id;
                r.Data = source.Data;
                r.NumeroTavolo = source.IdTavolo;
                r.IdOperatore = source.IdOperatore;
                r.Incasso = source.Incasso;
                r.Nota = source.Nota;
                r.NumeroVendita = source.Numero;
                r.CodiceLotteria = source.CodiceLotteria;
                r.CodiceParlante = source.CodiceParlante;
                r.FuoriCassa = source.FuoriCassa;
                r.Nota = source.Nota;

                foreach (var item in source.Righe.Where(x => !x.Eliminata))
                {
                    r.Righe.Add(item.Copy<RigaVendita>());
                }
                foreach (var item in source.Pagamento)
                {
                    r.Pagamento.Add(item.Copy<PagamentoVendita>());
                }
                foreach (var item in source.ScontoMaggiorazione)
                {
                    r.ScontoMaggiorazione.Add(item.Copy<ScontoMaggiorazione>());
                }
                result.Add(r);
            }
            return result;
        }

        /// <summary>
        /// Tipo becomes Fattura only when Fatturata is set; otherwise it stays as constructed.
        /// Cliente is assigned directly rather than through Copy, and ScontrinoEmesso mirrors
        /// Scontrinata.
        /// </summary>
        public static RicevutaNonFiscale GeneraRicevutaNonFiscale(
                this VenditaChiusa source,
                Azienda azienda = null)
        {
            var r = new RicevutaNonFiscale();
            if (source.Fatturata)
            {
                r.Tipo = TipoRicevutaNonFiscale.Fattura;
            }
            r.IdVendita = source.Id;
            r.Data = source.Data;
            r.NumeroTavolo = source.IdTavolo;
            r.IdOperatore = source.IdOperatore;
            r.Incasso = source.Incasso;
            r.Nota = source.Nota;
            r.NumeroVendita = source.Numero;
            r.Cliente = source.Cliente;
            r.Azienda = azienda.Copy<Azienda>();
            foreach (var item in source.Righe.Where(x => !x.Eliminata))
            {
                r.Righe.Add(item.Copy<RigaVendita>());
            }
            foreach (var item in source.ScontoMaggiorazione)
            {
                r.ScontoMaggiorazione.Add(item.Copy<ScontoMaggiorazione>());
            }
            foreach (var item in source.Pagamento)
            {
                r.Pagamento.Add(item.Copy<PagamentoVendita>());
            }
            r.FuoriCassa = source.FuoriCassa;
            r.Nota = source.Nota;
            r.ScontrinoEmesso = source.Scontrinata;
            return r;
        }

        /// <summary>
        /// Open-sale variant of the method above. It sets no Tipo, Cliente, FuoriCassa or
        /// ScontrinoEmesso.
        /// </summary>
        public static RicevutaNonFiscale GeneraRicevutaNonFiscale(
            this VenditaAperta source, Azienda azienda = null)
        {
            var r = new RicevutaNonFiscale();
            r.IdVendita = source.Id;
            r.Data = source.Data;
            r.NumeroTavolo = source.IdTavolo;
            r.IdOperatore = source.IdOperatore;
            r.Incasso = source.Incasso;
            r.Nota = source.Nota;
            r.NumeroVendita = source.Numero;
            r.Azienda = azienda.Copy<Azienda>();
            foreach (var item in source.Righe.Where(x => !x.Eliminata))
            {
                r.Righe.Add(item.Copy<RigaVendita>());
            }
            foreach (var item in source.ScontoMaggiorazione)
            {
                r.ScontoMaggiorazione.Add(item.Copy<ScontoMaggiorazione>());
            }
            foreach (var item in source.Pagamento)
            {
                r.Pagamento.Add(item.Copy<PagamentoVendita>());
            }
            r.Nota = source.Nota;
            return r;
        }
    }
}
