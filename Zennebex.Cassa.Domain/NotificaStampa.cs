/*
 * Notification record tying a TipoNotificaStampa and its Descrizione, Errore and Suggerimento text
 * to optional IdComanda, IdVendita, IdStampante and IdRighe references.
 */
using LiteDB;
using System;
using System.Collections.Generic;

namespace Zennebex.Cassa.Domain
{
    public class NotificaStampa
    {
        public int Id { get; set; }

        public TipoNotificaStampa Tipo { get; set; }

        public string Descrizione { get; set; }

        public string Errore { get; set; }

        public string Suggerimento { get; set; }

        public string IdComanda { get; set; }

        public string IdVendita { get; set; }

        public string IdStampante { get; set; }

        /// <summary>
        /// Not initialised, so it is null until assigned and must be checked before use.
        /// </summary>
        public List<string> IdRighe { get; set; }

        public int? Uscita { get; set; }

        public DateTime Data { get; set; } = DateTime.Now;
    }
}
