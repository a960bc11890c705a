/*
 * A base class that gives each derived message an IpSource string property.
 */
namespace Zennebex.Cassa.Contracts
{
    public class FullMessageBase
    {
        public string IpSource { get; set; }
    }
}
