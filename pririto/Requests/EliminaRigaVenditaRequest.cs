/*
 * Request payload identifying one row by its sale id and row id.
 */
namespace pririto.Requests
{
    public class EliminaRigaVenditaRequest
    {
        public string IdVendita { get; set; }
        public string IdRiga { get; set; }
    }
}
