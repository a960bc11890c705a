/*
 * One payment of a sale: its TipoPagamento and the amount.
 */
namespace Zennebex.Cassa.Domain
{
    public class PagamentoVendita
    {
        public TipoPagamento Tipo { get; set; }
        public decimal Importo { get; set; }
    }
}
