/*
 * Request payload for one table: a Coperti count, the table id, an IdCoperto string and an
 * Incompleto flag.
 */
namespace pririto.Requests
{
    public class OccupaTavoloRequest
    {
        public int Coperti { get; set; }
        public string IdTavolo { get; set; }
        public string IdCoperto { get; set; }
        public bool Incompleto { get; set; }
    }
}
