/*
 * Two property-only messages: one holds IdPadre and IdFiglio, and the other holds IdTavoloPartenza
 * and IdTavoloDestinazione with Coperti and a DateTime Orario.
 */
using System;

namespace Zennebex.Cassa.Contracts
{
    public class UnisciTavoloMessage
    {
        public string IdPadre { get; set; }

        public string IdFiglio { get; set; }
    }

    public class TavoloSpostatoMessage
    {
        public string IdTavoloPartenza { get; set; }

        public string IdTavoloDestinazione { get; set; }

        public int Coperti { get; set; }

        /// <summary>
        /// This is not nullable, so when unset it holds default(DateTime).
        /// </summary>
        public DateTime Orario { get; set; }
    }
}
