/*
 * Plain data record with string Id, Codice, Nome, Natura and RiferimentoNormativo and a decimal
 * Aliquota, with no behaviour of its own.
 */
namespace Zennebex.Cassa.Domain
{
    public class AliquotaIva
    {
        public string Id { get; set; }
        public string Codice { get; set; }
        public string Nome { get; set; }
        public decimal Aliquota { get; set; }
        public string Natura { get; set; }
        public string RiferimentoNormativo { get; set; }
    }
}
