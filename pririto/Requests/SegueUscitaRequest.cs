/*
 * Request payload pairing a sale id with an integer Uscita value.
 */
namespace pririto.Requests
{
    public class SegueUscitaRequest
    {
        public string IdVendita { get; set; }
        public int Uscita { get; set; }
    }
}
