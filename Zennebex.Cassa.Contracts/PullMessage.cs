/*
 * Two message classes, each holding just a CorrelationId string.
 */
namespace Zennebex.Cassa.Contracts
{
    public class EseguiPullMessage
    {
        public string CorrelationId { get; set; }
    }

    public class PullEseguitoMessage
    {
        public string CorrelationId { get; set; }
    }
}
