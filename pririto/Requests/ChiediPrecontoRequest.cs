/*
 * Request payload holding only a table id.
 */
namespace pririto.Requests
{
    public class ChiediPrecontoRequest
    {
        public string IdTavolo { get; set; }
    }
}
