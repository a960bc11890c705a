/*
 * Minimal totals contract: Id, Totale, SubTotale and the ScontoMaggiorazione entries.
 */
using System.Collections.Generic;

namespace Zennebex.Cassa.Domain
{
    public interface IVenditaTotale
    {
        string Id {get;set;}

        decimal Totale {get;set;}

        decimal SubTotale {get;set;}

        List<ScontoMaggiorazione> ScontoMaggiorazione {get;set;}

    }
}
