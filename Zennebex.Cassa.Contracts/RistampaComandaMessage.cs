/*
 * Holds IdVendita, an AttendiSegueUscita flag and a Stampanti list, which has no default and
 * starts null.
 */
using System.Collections.Generic;

namespace Zennebex.Cassa.Contracts
{
    public class RistampaComandaMessage
    {
        public string IdVendita { get; set; }

        public bool AttendiSegueUscita { get; set; }

        public List<string> Stampanti { get; set; }
    }
}
