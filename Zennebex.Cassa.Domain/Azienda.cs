/*
 * Plain data record of name, address, tax, contact and RegimeFiscale strings for one company,
 * mapped for LiteDB.
 */
using LiteDB;

namespace Zennebex.Cassa.Domain
{
    public class Azienda
    {
        /// <summary>
        /// BsonId maps Id to the LiteDB _id document key, so its value must be unique within a
        /// collection.
        /// </summary>
        [BsonId]
        public string Id { get; set; }

        public string Denominazione { get; set; }

        public string Indirizzo { get; set; }

        public string Cap { get; set; }

        public string Comune { get; set; }

        public string Provincia { get; set; }

        public string PartitaIva { get; set; }

        public string CodiceFiscale { get; set; }

        public string Telefono { get; set; }

        public string Cellulare { get; set; }

        public string Fax { get; set; }

        public string Email { get; set; }

        public string Web { get; set; }

        public string Pec { get; set; }

        public string Altro1 { get; set; }

        public string Altro2 { get; set; }
        public string RegimeFiscale { get; set; }
    }
}
