/*
 * Configured table with its numbering, room, capacity and parent link, plus a record that pairs a
 * parent table with a child in a join. Both timestamps are taken once at construction, so a new
 * table starts with equal insertion and change dates.
 */
using System;

namespace Zennebex.Cassa.Domain
{
    public class Tavolo
    {
        public Tavolo()
        {
            DataInserimento = DateTime.Now;
            DataModifica = DataInserimento;
        }

        /// <summary>
        /// Rebuilt from the parts on every read, and any assigned value is discarded. Example:
        /// Prefisso "T", Numero 5, Suffisso "b" give "T5-b"; a blank prefix and suffix give "5".
        /// </summary>
        public string Id
        {
            get
            {
                string result = "";
                if (!string.IsNullOrWhiteSpace(Prefisso)) {
                    result = result+Prefisso;
                }
                result = result+Numero.ToString();
                if (!string.IsNullOrWhiteSpace(Suffisso))
                {
                    result = result+"-" + Suffisso;
                }
                return result;
            } set { }
        }

        public DateTime DataInserimento { get; set; }
        public DateTime DataModifica { get; set; }
        public bool Preconto { get; set; }
        public string Prefisso { get; set; }
        public int Numero { get; set; }
        public string Suffisso { get; set; }

        public int IdSala { get; set; }
        public SalaTavolo Sala { get; set; }
        public int Capienza { get; set; }
        public string IdPadre { get; set; }
        public bool EscludiCoperto { get; set; }

    }

    public class TavoloUnione
    {
        public string IdTavoloPadre { get; set; }
        public string IdTavoloFiglio { get; set; }
    }
}
