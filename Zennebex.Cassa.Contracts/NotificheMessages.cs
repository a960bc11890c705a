/*
 * Two wrapper messages, each holding one domain notification object: a NotificaStampa or a
 * NotificaToast.
 */
using Zennebex.Cassa.Domain;

namespace Zennebex.Cassa.Contracts
{
    public class NotificaStampaRegistrataMessage
    {
        public NotificaStampa Notifica { get; set; }
    }

    public class NotificaToastRegistrataMessage
    {
        public NotificaToast Notifica { get; set; }
    }
}
