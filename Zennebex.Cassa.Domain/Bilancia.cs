/*
 * Plain data record naming a device, with a Provider string, an AbilitaRicezione flag and an
 * integer PortaRicezione.
 */
namespace Zennebex.Cassa.Domain
{
    public class Bilancia
    {
        public string Id { get; set; }
        public string Nome { get; set; }
        public string Provider { get; set; }
        public bool AbilitaRicezione { get; set; }
        public int PortaRicezione { get; set; }
    }
}
