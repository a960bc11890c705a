/*
 * Request payload pairing a table id with a Nome string.
 */
namespace pririto.Requests
{
    public class AliasTavoloRequest
    {
        public string IdTavolo { get; set; }
        public string Nome { get; set; }
    }
}
