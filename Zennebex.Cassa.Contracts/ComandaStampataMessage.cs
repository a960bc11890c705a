/*
 * Holds IdVendita, a Righe list that starts empty, and an optional DataInvioAiReparti that is null
 * when unset.
 */
using System.Collections.Generic;

namespace Zennebex.Cassa.Contracts
{
    public class ComandaStampataMessage
    {
        public string IdVendita { get; set; }

        public List<string> Righe { get; set; } = new List<string>();

        public System.DateTime? DataInvioAiReparti { get; set; }
    }
}
