/*
 * A property-only message holding an Id string array, which is null until assigned.
 */
namespace Zennebex.Cassa.Contracts
{
    public class DisabilitaProdottoMessage
    {
        public string[] Id { get; set; }
    }
}
