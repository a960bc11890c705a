/*
 * Registers this device with the server's webhook endpoint, subscribing to Prodotto and Tavolo.
 * RegistraAsync builds the subscription and sets operator, device and build headers like those in
 * AggiungiHeaders. It then posts the subscription as JSON and turns every outcome, exceptions
 * included, into an OperationResult instead of throwing.
 */
using pririto.Services;
using Zennebex.Cassa.Domain;
using Zennebex.Servizio.Infrastructure;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace pririto.Services
{ 
    public static class WebHookManager
    {
        /// <summary>
        /// Built at each use, so changes to Sessione.Configurazione are picked up.
        /// </summary>
        static string base_url => $"http://{Sessione.Configurazione.Ip}:{Sessione.Configurazione.Porta}";

        public static async Task<OperationResult> RegistraAsync()
        {
            var httpClient = new HttpClient();
            try
            {
                var subscription = new WebHookSubscription();
                subscription.Prodotto = true;
                subscription.Tavolo = true;

                // On iOS the device id and name are fixed literals, on Android they come from the
                // IDevice service and DeviceInfo.Name, and on other platforms both stay unset.
                if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
                {
                    subscription.DeviceId = "abc123";
                    subscription.Name = "iPhone";
                }
                else if (Xamarin.Forms.Device.RuntimePlatform == "Android")
                {
                    subscription.DeviceId =     DependencyService.Get<IDevice>().GetIdentifier();
                    subscription.Name = DeviceInfo.Name;
                }

                httpClient.DefaultRequestHeaders.Add("Accept", "application/json");
                var content = new StringContent(JsonConvert.SerializeObject(subscription));

                httpClient.DefaultRequestHeaders.Add("operatore", Sessione.Operatore?.Id.ToString() ?? "");
                // Uses the subscription's id, so on iOS this header carries the literal and not an
                // IDevice identifier.
                httpClient.DefaultRequestHeaders.Add("device", subscription.DeviceId);
                httpClient.DefaultRequestHeaders.Add("build", AppInfo.BuildString ?? "0.0.0");

                var uri = new Uri($"{base_url}/api/webhook/registra");
                var response = await httpClient.PostAsync(uri, content);

                // A success status still depends on the body's IsSuccess, and a false value
                // becomes a fixed failure message. Any other status returns the response body text
                // as the error.
                if (response.IsSuccessStatusCode)
                {
                    var esito = JsonConvert.DeserializeObject<OperationResult>(await response.Content.ReadAsStringAsync());
                    return esito.IsSuccess ? OperationResult.Success() : OperationResult.Failure("impossibile connettersi al server");
                }
                else
                {
                    return OperationResult.Failure(await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception ex)
            {
                // Network and JSON errors become a failed result that carries the exception
                // message.
                return OperationResult<Operatore>.Failure(ex.Message);
            }
            finally
            {
                // The client is created for each call and disposed on every path.
                httpClient.Dispose();
            }
        }
    }

}
