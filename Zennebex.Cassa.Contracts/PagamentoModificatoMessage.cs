/*
 * Pairs IdVendita with a PagamentoVendita list that is null until assigned.
 */
using System.Collections.Generic;
using Zennebex.Cassa.Domain;

namespace Zennebex.Cassa.Contracts
{
    public class PagamentoModificatoMessage
    {
        public string IdVendita { get; set; }

        public List<PagamentoVendita> Pagamento { get; set; }
    }
}
