/*
 * Holds the live state of one table during service: guests, status, the sale and time slot it is
 * bound to, and a parent id. Libera empties those fields and sets the status to free, while Occupa
 * copies the same fields, status included, from another instance. Name, room and numbering are
 * left alone by both, and both stamp DataModifica with local time.
 */
using System;

namespace Zennebex.Cassa.Domain
{
    public class ServizioTavolo : IServizioTavolo
    {
        public string Id { get; set; }
        public int IdSala { get; set; }
        public string Sala { get; set; }
        public string IdPadre { get; set;}
        public string IdOrario { get; set; }
        public int Coperti { get; set; }
        public StatoTavolo Stato { get; set; }
        public string Nome { get; set; }
        public string IdVendita { get; set; }
        public string Prefisso { get; set; }
        public int Numero { get; set; }
        public string Suffisso { get; set; }
        /// <summary>
        /// Arrival with not all the guests yet
        /// </summary>
        public bool Incompleto { get; set; }

        public void Libera()
        {
            IdPadre = null;
            Stato = StatoTavolo.Libero;
            IdOrario = null;
            Coperti = 0;
            DataModifica = DateTime.Now;
            IdVendita = null;
        }

        public void Occupa(ServizioTavolo source)
        {
            IdPadre = source.IdPadre;
            IdOrario = source.IdOrario;
            Stato = source.Stato;
            Coperti = source.Coperti;
            IdVendita = source.IdVendita;
            DataModifica = DateTime.Now;
        }
        /// <summary>
        /// Set at construction, then refreshed by Libera and Occupa.
        /// </summary>
        public DateTime DataModifica { get; set; } = DateTime.Now;
    }
}
