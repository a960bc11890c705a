/*
 * Request payload pairing a list of RigaVendita rows with sale and table ids, a Coperti count and
 * a flag; Righe starts empty, so rows can be added without a null check.
 */
using Zennebex.Cassa.Domain;
using System.Collections.Generic;

namespace pririto.Requests
{
    public class AggiungiComandaRequest
    {
        public List<RigaVendita> Righe { get; set; } = new List<RigaVendita>();
        public string IdVendita { get; set; }
        public string IdTavolo { get; set; }
        public bool AttendiSegueUscita { get; set; }
        public int Coperti { get; set; }
    }
}
