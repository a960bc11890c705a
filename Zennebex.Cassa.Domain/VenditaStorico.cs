/*
 * Closed sale with a sync date; Sincronizzata reports whether it is set.
 */
using System;

namespace Zennebex.Cassa.Domain
{
    public class VenditaStorico : VenditaChiusa
    {
        public DateTime? DataSincronizzazione { get; set; }

        /// <summary>
        /// The setter discards any value, so the flag always follows DataSincronizzazione.
        /// </summary>
        public bool Sincronizzata { get { return DataSincronizzazione.HasValue; } private set { } }
    }
}
