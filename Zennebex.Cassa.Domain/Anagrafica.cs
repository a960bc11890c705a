/*
 * Plain data record of identity, tax, address and contact strings, a TipoNazionalita value and
 * three nullable timestamps, with no methods.
 */
using System;

namespace Zennebex.Cassa.Domain
{
    public class Anagrafica
    {
        public string Id { get; set; }
        public string Denominazione { get; set; }
        public string PartitaIva { get; set; }
        public string CodiceFiscale { get; set; }
        public string Indirizzo { get; set; }
        public string Comune { get; set; }
        public string Cap { get; set; }
        public string Provincia { get; set; }
        public string Nazione { get; set; }
        public TipoNazionalita TipoNazionalita { get; set; }
        public string CodicePA { get; set; }
        public string Codice { get; set; }
        public string CodiceDestinatario { get; set; }
        public string Pec { get; set; }
        public string Email1 { get; set; }
        public string Recapito1 { get; set; }
        public DateTime? DataSincronizzazione { get; set; }

        /// <summary>
        /// DataInserimento and DataModifica start at the local time the object is constructed,
        /// while DataSincronizzazione stays null until assigned; nothing here refreshes
        /// DataModifica on later changes.
        /// </summary>
        public DateTime? DataInserimento { get; set; } = DateTime.Now;
        public DateTime? DataModifica { get; set; } = DateTime.Now;
    }
}
