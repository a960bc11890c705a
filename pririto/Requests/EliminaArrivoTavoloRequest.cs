/*
 * Request payload with a table id and a non-nullable operator id, which is 0 unless set.
 */
namespace pririto.Requests
{
    public class EliminaArrivoTavoloRequest
    {
        public string IdTavolo { get; set; }
        public int IdOperatore { get; set; }
    }
}
