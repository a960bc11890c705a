/*
 * Record of a Descrizione and a Data that defaults to construction time.
 */
using System;

namespace Zennebex.Cassa.Domain
{
    public class NotificaToast
    {
        public int Id { get; set; }

        public string Descrizione { get; set; }

        public DateTime Data { get; set; } = DateTime.Now;
    }
}
