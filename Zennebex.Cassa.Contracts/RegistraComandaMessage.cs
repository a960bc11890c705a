/*
 * A property-only message with IdTavolo and IdComanda, the same shape as ComandaRegistrataMessage.
 */
namespace Zennebex.Cassa.Contracts
{
    public class RegistraComandaMessage
    {
        public string IdTavolo { get; set; }

        public string IdComanda { get; set; }
    }
}
