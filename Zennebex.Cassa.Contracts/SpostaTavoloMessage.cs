/*
 * A property-only message naming IdTavoloPartenza and IdTavoloDestinazione.
 */
namespace Zennebex.Cassa.Contracts
{
    public class SpostaTavoloMessage
    {
        public string IdTavoloPartenza { get; set; }

        public string IdTavoloDestinazione { get; set; }
    }
}
