/*
 * Contract for a full sale: header data, Cliente and Destinatario, lines, payments, sale-level
 * adjustments and table link. Incasso, RiepilogoIva, SubTotale and Totale have no setter here, so
 * callers can only read them. The helpers in VenditaExtensions read these lists and clear or
 * refill ScontoMaggiorazione.
 */
using System;
using System.Collections.Generic;

namespace Zennebex.Cassa.Domain
{
    public interface IVendita
    {
        Anagrafica Cliente { get; set; }
        Anagrafica Destinatario { get; set; }
        DateTime Data { get; set; }
        DateTime DataInserimento { get; set; }
        DateTime DataModifica { get; set; }
        string Id { get; set; }
        string IdNegozio { get; set; }
        int? IdOperatore { get; set; }
        string IdPadre { get; set; }
        decimal Incasso { get; }
        string Nota { get; set; }
        long Numero { get; set; }
        List<PagamentoVendita> Pagamento { get; set; }
        List<RiepilogoIva> RiepilogoIva { get; }
        List<RigaVendita> Righe { get; set; }
        List<ScontoMaggiorazione> ScontoMaggiorazione { get; set; }
        string IdTavolo { get; set; }
        decimal SubTotale { get; }
        decimal Totale { get; }
    }
}
