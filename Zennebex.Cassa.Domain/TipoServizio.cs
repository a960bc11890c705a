namespace Zennebex.Cassa.Domain
{
    /// <summary>
    /// Explicit values for the kind of service.
    /// </summary>
    public enum TipoServizio
    {
        Generica = 0,
        Tavolo = 1,
        Asporto = 2,
        Domicilio = 3,
        // Names used by the app for the table service
        Tavola = Tavolo,
        ServitoAlTavolo = Tavolo
    }
}
