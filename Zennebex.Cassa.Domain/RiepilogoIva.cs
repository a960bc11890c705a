namespace Zennebex.Cassa.Domain
{
    /// <summary>
    /// Taxable amount and VAT of one rate and nature.
    /// </summary>
    public class RiepilogoIva
    {
        public string Nome { get; set; }
        public decimal Aliquota { get; set; }
        public string Natura { get; set; }
        public decimal Imponibile { get; set; }
        public decimal Iva { get; set; }
    }
}
