/*
 * Data record of Responsabile, Azienda, address and tax strings and an Email, with a nullable
 * DataScadenza left null until assigned.
 */
using System;

namespace Zennebex.Cassa.Domain
{
    public class LicenseInfo
    {
        public string Responsabile { get; set; }
        public string Azienda { get; set; }
        public string Indirizzo { get; set; }
        public string Comune { get; set; }
        public string Cap { get; set; }
        public string Provincia { get; set; }
        public string PartitaIva { get; set; }
        public string CodiceFiscale { get; set; }
        public string Email { get; set; }
        public DateTime? DataScadenza { get; set; }
    }
}
