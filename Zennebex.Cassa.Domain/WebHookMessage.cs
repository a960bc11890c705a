/*
 * Message with a string Body and a string Type.
 */
using System;

namespace Zennebex.Cassa.Domain
{
    public class WebHookMessage
    {
        public string Body { get; set; }
        public string Type { get; set; }
    }
}
