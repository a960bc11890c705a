/*
 * Record linking an integer Id to an integer IdSala.
 */
namespace Zennebex.Cassa.Domain
{
    public class ConfigurazioneSala
    {
        public int Id { get; set; }

        public int IdSala { get; set; }
    }
}
