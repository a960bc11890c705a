/*
 * Request payload with a Stampanti list of strings; unlike Righe in other requests, the list stays
 * null until it is assigned.
 */
using System.Collections.Generic;

namespace pririto.Requests
{
    public class RistampaComandaRequest
    {
        public List<string> Stampanti { get; set; }
    }
}
