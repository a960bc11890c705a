/*
 * Adds the three identifying headers a request carries: the current operator's id, the device
 * identifier from the platform IDevice service, and the app build string.
 */
using Zennebex.Cassa.Domain;
using System.Net.Http;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using Xamarin.Forms;
using Xamarin.Essentials;
using Zennebex.Servizio.Infrastructure;
using pririto.Requests;

namespace pririto.Services
{
    public static class RestManagerExtensions
    {
        public static void AggiungiHeaders(this HttpRequestMessage source)
        {
            // With no logged-in operator, the header is sent with an empty value instead of being
            // left out.
            source.Headers.Add("operatore", Sessione.Operatore?.Id.ToString() ?? "");
            var device = DependencyService.Get<IDevice>().GetIdentifier();
            source.Headers.Add("device", device ?? "");
            // Falls back to 0.0.0 when no build string is available.
            source.Headers.Add("build", AppInfo.BuildString ?? "0.0.0");
        }
    }
}
