/*
 * Holds an access-token response: the token, its type, its expiry, and the user and store it
 * belongs to.
 */
using Newtonsoft.Json;

namespace Zennebex.Cassa.Domain
{
    public class Token
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        public int expires_in { get; set; }
        public string userName { get; set; }
        public string userId { get; set; }
        public string store { get; set; }
    }
}
