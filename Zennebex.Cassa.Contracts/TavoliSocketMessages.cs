/*
 * Seven property-only message classes. Five of them carry IdOrario and Coperti together with
 * either an Id or an IdPadre/IdFiglio pair, and some of these add Nome or IdVendita.
 * TavoloLiberatoMessage holds an Ids array instead of a single Id, and TempoTrascorsoMessage pairs
 * an Id with a TimeSpan.
 */
using System;

namespace Zennebex.Cassa.Contracts
{
    public class TavoloArrivatoMessage
    {
        public string Id { get; set; }

        public string IdOrario { get; set; }

        public int Coperti { get; set; }
    }

    public class TavoloOccupatoMessage
    {
        public string Id { get; set; }

        public string IdOrario { get; set; }

        public int Coperti { get; set; }

        public string Nome { get; set; }

        public string IdVendita { get; set; }
    }

    public class TavoloIncompletoMessage
    {
        public string Id { get; set; }

        public string IdOrario { get; set; }

        public int Coperti { get; set; }
    }

    public class TavoloLiberatoMessage
    {
        /// <summary>
        /// This array has no default and is null until assigned, so it can hold several ids where
        /// the other classes here hold one.
        /// </summary>
        public string[] Ids { get; set; }
    }

    public class TavoloPrecontoMessage
    {
        public string Id { get; set; }

        public int Coperti { get; set; }

        public string IdOrario { get; set; }

        public string Nome { get; set; }
    }

    public class TavoloUnitoMessage
    {
        public string IdPadre { get; set; }

        public string IdFiglio { get; set; }

        public string IdOrario { get; set; }

        public int Coperti { get; set; }

        public string Nome { get; set; }
    }

    public class TempoTrascorsoMessage
    {
        public string Id { get; set; }

        /// <summary>
        /// TimeSpan is a value type, so this is TimeSpan.Zero when left unset.
        /// </summary>
        public TimeSpan TempoTrascorso { get; set; }
    }
}
