/*
 * Subscription record: device Id, Ip, Name and two independent flags, Prodotto and Tavolo.
 */
namespace Zennebex.Cassa.Domain
{
    public class WebHookSubscription
    {
        public string DeviceId { get; set; }
        public string Ip { get; set; }
        public string Name { get; set; }

        public bool Prodotto { get; set; }
        public bool Tavolo { get; set; }
    }
}
