namespace Zennebex.Cassa.Domain
{
    /// <summary>
    /// Discount or surcharge: a fixed amount, a percentage, or both (the amount first).
    /// </summary>
    public class ScontoMaggiorazione
    {
        public TipoScontoMaggiorazione Tipo { get; set; }
        public decimal? Importo { get; set; }
        public int? Percentuale { get; set; }
    }
}
