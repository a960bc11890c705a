/*
 * Request payload with a table id, a Motivo string and an operator id that may be null.
 */
namespace pririto.Requests
{
    public class LiberaTavoloRequest
    {
        public string IdTavolo { get; set; }
        public string Motivo { get; set; }
        public int? IdOperatore { get; set; }
    }
}
