/*
 * Webhook outcome for a device; IsSuccess starts true unless it is explicitly set.
 */
namespace Zennebex.Cassa.Domain
{
    public class WebHookResult
    {
        public string Message { get; set; }

        public string DeviceId { get; set; }

        public string Ip { get; set; }
        public bool IsSuccess { get; set; } = true;
    }
}
