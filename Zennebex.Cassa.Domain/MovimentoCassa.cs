/*
 * Cash movement record: amount, description, payment kind, movement kind, optional IdVendita and a
 * Data that defaults to construction time.
 */
using System;

namespace Zennebex.Cassa.Domain
{
    public class MovimentoCassa
    {
        public int Id { get; set; }

        public int IdCassa { get; set; }
        public decimal Importo { get; set; }
        public string Descrizione { get; set; }

        public DateTime Data { get; set; } = DateTime.Now;
        public TipoPagamento TipoPagamento { get; set; }

        public string IdVendita { get; set; }

        public TipoMovimentoCassa Tipo { get; set; }
    }

    /// <summary>
    /// Extends a movement with IdChiusura and nullable DataInizio and DataFine, left null until
    /// set.
    /// </summary>
    public class MovimentoCassaChiuso : MovimentoCassa
    {
        public string IdChiusura { get; set; }
        public DateTime? DataInizio { get; set; }
        public DateTime? DataFine { get; set; }
    }
}
