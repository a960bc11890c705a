/*
 * Carries a single Pin string as a request payload, with no logic.
 */
namespace pririto.Requests
{
    public class AccediRequest
    {
        public string Pin { get; set; }
    }
}
