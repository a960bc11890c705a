namespace Zennebex.Cassa.Domain
{
    /// <summary>
    /// The numeric values are explicit and not in order. Keep them as they are, because stored
    /// values map to them.
    /// </summary>
    public enum StatoTavolo
    {
        Libero,
        Occupato =10,
        Preconto = 20,
        Unito = 30,
        Attesa =4,
        Arrivato =5,
        // Names used by the app: the same states, and two of its own below the seated ones
        Bloccato = Arrivato,
        UnitoAPadre = Unito,
        Conto = Preconto,
        Paga = 1,
        Servito = 2
    }
}
