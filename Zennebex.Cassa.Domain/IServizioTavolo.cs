/*
 * Contract for a table record: Id, IdPadre, IdOrario, Coperti, StatoTavolo state, linked
 * IdVendita, Nome and DataModifica.
 */
using System;

namespace Zennebex.Cassa.Domain
{
    public interface IServizioTavolo
    {
        string Id {get;set;}
        string IdPadre {get;set;}
        string IdOrario {get;set;}
        int Coperti {get;set;}
        StatoTavolo Stato {get;set;}
        string IdVendita {get;set;}
        DateTime DataModifica  {get;set;}
        string Nome {get;set;}
    }
}
