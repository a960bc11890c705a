/*
 * Serializable record tying a sale to a table, with independent Preconto, Occupato and Unito flags
 * plus IdPadre; nothing keeps the flags consistent.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace Zennebex.Cassa.Domain
{
    [Serializable]
    public class VenditaTavolo
    {
        public string Id { get; set; }
        public string IdTavolo { get; set; }
        public bool Preconto { get; set; }
        public bool Occupato { get; set; }
        public bool Unito { get; set; }
        public string IdPadre { get; set; }
        public DateTime? DataModifica { get; set; }
    }
}
