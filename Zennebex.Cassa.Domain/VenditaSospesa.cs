/*
 * Subtype of VenditaChiusa with no members of its own; Sospesa creates instances.
 */
namespace Zennebex.Cassa.Domain
{
    public class VenditaSospesa : VenditaChiusa
    {
         
    }
}
