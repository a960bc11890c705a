/*
 * Wraps the server's HTTP JSON API for the device. Each static method builds one request and sends
 * it through a fresh HttpClient that is disposed before the method returns. It then turns the
 * reply into an OperationResult, a list, or a change to the local LiteDB store. The server address
 * comes either from the cached base_url, which Resync must refresh after Sessione.Configurazione
 * changes, or straight from Sessione.Configurazione at call time. LoginAsync stores the operator
 * in Sessione, and GetSituazioneAggiornataAsync needs that operator before it contacts the server.
 * The catalogue downloads replace local collections wholesale, SincronizzaAsync runs them in a
 * fixed order, and the ordering methods clear local drafts only after the server reports success.
 */
using pririto.Requests;
using Zennebex.Cassa.Domain;
using Zennebex.Servizio.Infrastructure;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace pririto.Services
{
    /// <summary>
    /// Has no instance state because every member is static, so the address cached in base_url is
    /// shared by all callers in the process.
    /// </summary>
    public class RestManager
    {
        private static string base_url = $"http://{ Sessione.Configurazione?.Ip }:{ Sessione.Configurazione?.Porta }";
        /// <summary>
        /// Must run after Sessione.Configurazione is set or replaced, or the base_url-based methods
        /// (login, sale lookup, arrivals, orders, printers, alias and the sale edits) keep using
        /// the old address. Unlike the field initializer it dereferences Configurazione without a
        /// null check, so calling it while that is null throws to the caller.
        /// </summary>
        public static void Resync()
        {
            base_url = $"http://{ Sessione.Configurazione.Ip }:{ Sessione.Configurazione.Porta }";
        }
        /// <summary>
        /// Posts the PIN as JSON to /api/login and maps the reply to four outcomes. On a server
        /// success the operator is stored in Sessione.Operatore and returned. If the server says
        /// IsSuccess false, a fixed message is returned. A non-2xx status returns the response body
        /// as the message. A transport or parsing exception returns the exception message.
        /// </summary>
        public static async Task<OperationResult<Operatore>> LoginAsync(string pin)
        {
            var client = new HttpClient();
            try
            {
                var loginrequest = new AccediRequest { Pin = pin };
                // Added to the client's default headers; because the client is created new in this
                // call, the header cannot pile up across calls. Every method here repeats this
                // with its own client.
                client.DefaultRequestHeaders.Add("Accept", "application/json");
                var request = new HttpRequestMessage(HttpMethod.Post, $"{base_url}/api/login");

                // Only Pin is set on the AccediRequest, so that is the single value the server
                // receives from this call.
                request.Content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(loginrequest));
                request.AggiungiHeaders();


                var response = await client.SendAsync(request);

                if (response.IsSuccessStatusCode)
                {
                    // A body of "null" deserializes to null, and reading IsSuccess on it throws;
                    // that exception lands in the catch below and is returned as a failure with
                    // its message.
                    var result = Newtonsoft.Json.JsonConvert.DeserializeObject<OperationResult<Operatore>>(await response.Content.ReadAsStringAsync());

                    if (result.IsSuccess)
                    {
                        // The server may fill either Value or Result, and Value is taken when both
                        // are set. If both are null, a success carrying a null operator is
                        // returned and Sessione.Operatore is set to null.
                        var operatore = result?.Value ?? result?.Result;
                        // Written only on this path, so a failed login leaves any earlier
                        // Sessione.Operatore in place.
                        Sessione.Operatore = operatore;
                        return OperationResult<Operatore>.Success(operatore);
                    }
                    else
                    {
                        // Whatever message the server sent with IsSuccess false is replaced by
                        // this fixed text.
                        return OperationResult<Operatore>.Failure("impossibile connettersi al server");
                    }
                }
                else
                {
                    // The raw body is used as the message, so it may be JSON, HTML or empty
                    // depending on what the server returned with the error status.
                    return OperationResult<Operatore>.Failure(await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception ex)
            {
                return OperationResult<Operatore>.Failure(ex.Message);
            }
            finally
            {
                client.Dispose();
            }
        }
        /// <summary>
        /// Fetches the full table situation. It returns an empty list when no configuration is set,
        /// when the status is not 2xx, or when anything throws, so an empty result does not tell
        /// the caller which of these happened.
        /// </summary>
        public static async Task<IEnumerable<ServizioTavolo>> GetSituazioneAsync()
        {
            // Checked before the try because the URL below reads Ip and Porta straight from the
            // configuration instead of from base_url.
            if (Sessione.Configurazione == null)
            {
                return new List<ServizioTavolo>();
            }

            HttpClient client = new HttpClient();
            try
            {

                client.DefaultRequestHeaders.Add("Accept", "application/json");
                var request = new HttpRequestMessage(HttpMethod.Get, $"http://{ Sessione.Configurazione.Ip }:{ Sessione.Configurazione.Porta }/api/v2/situazione/tavoli");

                request.AggiungiHeaders();


                var response = await client.SendAsync(request);
                if (response.IsSuccessStatusCode)
                {
                    // A body of "null" yields null here rather than an empty list.
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<IEnumerable<ServizioTavolo>>(await response.Content.ReadAsStringAsync());
                }
                else
                {
                    return new List<ServizioTavolo>();
                }
            }
            catch (Exception)
            {
                return new List<ServizioTavolo>();
            }
            finally
            {
                client.Dispose();
            }
        }
        /// <summary>
        /// Sends this device's stored read record and returns the tables the server sends back. The
        /// returned task is the TaskCompletionSource's, completed by the background lambda. Each
        /// path through the lambda calls SetResult exactly once, and every error is turned into an
        /// empty list instead of a faulted task.
        /// </summary>
        public static Task<IEnumerable<ServizioTavolo>> GetSituazioneAggiornataAsync()
        {
            TaskCompletionSource<IEnumerable<ServizioTavolo>> tcs = new TaskCompletionSource<IEnumerable<ServizioTavolo>>();
            // StartNew with an async lambda gives back a Task<Task> that is discarded. LongRunning
            // applies only to the part before the first await, and the rest continues wherever the
            // awaits resume. Callers must await the tcs task this method returns.
            Task.Factory.StartNew(async () =>
            {
                try
                {
                    // Without an operator set by LoginAsync, no request is made and the result is
                    // an empty list.
                    if (Sessione.Operatore?.Id == null)
                    {
                        tcs.SetResult(new List<ServizioTavolo>());
                        return;
                    }

                    // The record is keyed by Engine.Instance.IdDevice, so each device keeps its
                    // own read timestamp in the local database.
                    var dato = Engine.Instance.LiteDb.GetCollection<LetturaDati>().FindById(Engine.Instance.IdDevice);

                    // On the first run there is no record, so one dated DateTime.MinValue is sent.
                    // It is saved only once a reply contains at least one table.
                    if (dato == null)
                    {
                        dato = new LetturaDati
                        {
                            Id = Engine.Instance.IdDevice,
                            Data = DateTime.MinValue
                        };
                    }
                    var client = new HttpClient();
                    try
                    {
                        client.DefaultRequestHeaders.Add("Accept", "application/json");
                        // Reads Configurazione directly; if it is null this throws, and the outer
                        // catch resolves the task with an empty list.
                        var request = new HttpRequestMessage(HttpMethod.Post, $"http://{ Sessione.Configurazione.Ip }:{ Sessione.Configurazione.Porta }/api/v2/situazione/aggiornamento");
                        request.AggiungiHeaders();
                        request.Content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(dato));
                        var response = await client.SendAsync(request);
                        if (response.IsSuccessStatusCode)
                        {
                            var lista = Newtonsoft.Json.JsonConvert.DeserializeObject<IEnumerable<ServizioTavolo>>(await response.Content.ReadAsStringAsync());
                            // The timestamp moves forward only when the reply is non-empty, so an
                            // empty reply leaves it unchanged and the next call sends the same
                            // date. DateTime.Now is the device's local clock when the reply
                            // arrives. Example: stored 10:00, a reply at 10:05 with 3 tables saves
                            // 10:05, and a later reply at 10:06 with no tables keeps 10:05.
                            if (lista.Count() > 0)
                            {
                                dato.Data = DateTime.Now;
                                Engine.Instance.LiteDb.GetCollection<LetturaDati>().Upsert(dato);
                            }
                            // The list is returned whether or not it was empty; only the stored
                            // date depends on its size.
                            tcs.SetResult(lista);
                        }
                        else
                        {
                            tcs.SetResult(new List<ServizioTavolo>());
                        }
                    }
                    finally
                    {
                        client.Dispose();
                    }
                }
                catch (Exception)
                {
                    // Covers LiteDB errors, a null configuration and bad JSON alike; SetResult has
                    // not run yet on any of those paths, so calling it here cannot complete the
                    // task twice.
                    tcs.SetResult(new List<ServizioTavolo>());
                }

            }, TaskCreationOptions.LongRunning);
            return tcs.Task;
        }
        /// <summary>
        /// Loads the open sale for one table. A non-2xx reply returns the body text as the failure,
        /// and a 2xx body of "null" gives a success whose value is null.
        /// </summary>
        public static async Task<OperationResult<VenditaAperta>> GetVenditaByIdTavoloAsync(string idtavolo)
        {
            var client = new HttpClient();
            try
            {
                client.DefaultRequestHeaders.Add("Accept", "application/json");
                // idtavolo is placed in the path exactly as given, with no escaping.
                var request = new HttpRequestMessage(HttpMethod.Get, base_url + $"/api/v2/tavoli/comanda/{idtavolo}");
                request.AggiungiHeaders();
                var response = await client.SendAsync(request);
                if (response.IsSuccessStatusCode)
                {
                    return OperationResult<VenditaAperta>.Success(Newtonsoft.Json.JsonConvert.DeserializeObject<VenditaAperta>(await response.Content.ReadAsStringAsync()));
                }
                else
                {
                    var result = await response.Content.ReadAsStringAsync();
                    return OperationResult<VenditaAperta>.Failure(result);
                }
            }
            catch (Exception ex)
            {
                return OperationResult<VenditaAperta>.Failure(ex.Message);
            }
            finally
            {
                client.Dispose();
            }
        }
        /// <summary>
        /// Same pattern as GetSituazioneAsync but for the arrivals list. It has no configuration
        /// guard, so a null configuration throws inside the try and also ends as an empty list.
        /// </summary>
        public static async Task<IEnumerable<ServizioTavolo>> ArriviAsync()
        {

            HttpClient client = new HttpClient();
            try
            {

                client.DefaultRequestHeaders.Add("Accept", "application/json");
                var request = new HttpRequestMessage(HttpMethod.Get, $"http://{ Sessione.Configurazione.Ip }:{ Sessione.Configurazione.Porta }/api/v2/arrivi/lista");

                request.AggiungiHeaders();


                var response = await client.SendAsync(request);
                if (response.IsSuccessStatusCode)
                {
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<IEnumerable<ServizioTavolo>>(await response.Content.ReadAsStringAsync());
                }
                else
                {
                    return new List<ServizioTavolo>();
                }
            }
            catch (Exception)
            {
                return new List<ServizioTavolo>();
            }
            finally
            {
                client.Dispose();
            }
        }
        /// <summary>
        /// Posts to api/v2/arrivi/elimina, the same endpoint PulisciAsync uses with a
        /// LiberaTavoloRequest. A non-2xx reply gives the body text as the failure.
        /// </summary>
        public static async Task<OperationResult> EliminaArrivoAsync(EliminaArrivoTavoloRequest arrivo)
        {
            var client = new HttpClient();
            try
            {

                client.DefaultRequestHeaders.Add("Accept", "application/json");
                string url = "api/v2/arrivi/elimina";

                // base_url has no trailing slash and the relative path no leading one, so the
                // single "/" here is the only separator; a path that starts with "/" would produce
                // a double slash.
                var request = new HttpRequestMessage(HttpMethod.Post, $"{base_url}/{url}");
                request.AggiungiHeaders();
                request.Content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(arrivo));

                var response = await client.SendAsync(request);

                if (response.IsSuccessStatusCode)
                {

                    // The server's own OperationResult is returned unchanged, so a 2xx reply can
                    // still carry IsSuccess false, and a body of "null" returns null.
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<OperationResult>(await response.Content.ReadAsStringAsync());
                }
                else
                {
                    return OperationResult.Failure(await response.Content.ReadAsStringAsync());
                }

            }
            catch (Exception ex)
            {
                return OperationResult.Failure(ex.Message);
            }
            finally
            {
                client.Dispose();
            }
        }
        /// <summary>
        /// Sends a table order. Local drafts are deleted only after a 2xx reply whose result has
        /// IsSuccess true, so a failed send keeps them for another attempt.
        /// </summary>
        public static async Task<OperationResult> OrdinaAlTavoloAsync(VenditaAperta vendita)
        {
            var client = new HttpClient();
            try
            {

                client.DefaultRequestHeaders.Add("Accept", "application/json");
                string url = "api/v2/tavoli/ordina";

                var request = new HttpRequestMessage(HttpMethod.Post, $"{base_url}/{url}");
                request.AggiungiHeaders();
                request.Content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(vendita));

                var response = await client.SendAsync(request);

                if (response.IsSuccessStatusCode)
                {
                    var result = Newtonsoft.Json.JsonConvert.DeserializeObject<OperationResult>(await response.Content.ReadAsStringAsync());
                    if (result.IsSuccess)
                    {
                        // Deletes every locally stored open sale with this table id, not just the
                        // one whose Id matches; the rows are matched by vendita.Id instead. If
                        // either delete throws, the catch reports a failure even though the server
                        // already accepted the order.
                        Engine.Instance.LiteDb.GetCollection<VenditaAperta>().DeleteMany(x => x.IdTavolo == vendita.IdTavolo);
                        Engine.Instance.LiteDb.GetCollection<RigaVendita>().DeleteMany(x => x.IdVendita == vendita.Id);
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return OperationResult.Failure(await response.Content.ReadAsStringAsync());
                }

            }
            catch (Exception ex)
            {
                return OperationResult.Failure(ex.Message);
            }
            finally
            {
                client.Dispose();
            }
        }
        /// <summary>
        /// Same flow as OrdinaAlTavoloAsync but posts to the v3 take-away endpoint.
        /// </summary>
        public static async Task<OperationResult> OrdinaDaAsportoAsync(VenditaAperta vendita)
        {
            var client = new HttpClient();
            try
            {

                client.DefaultRequestHeaders.Add("Accept", "application/json");
                string url = "api/v3/asporto/ordina";

                var request = new HttpRequestMessage(HttpMethod.Post, $"{base_url}/{url}");
                request.AggiungiHeaders();
                request.Content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(vendita));

                var response = await client.SendAsync(request);

                if (response.IsSuccessStatusCode)
                {
                    var result = Newtonsoft.Json.JsonConvert.DeserializeObject<OperationResult>(await response.Content.ReadAsStringAsync());
                    if (result.IsSuccess)
                    {
                        // Local cleanup still matches sales on IdTavolo, so the take-away draft is
                        // removed only if it was stored under the same IdTavolo the passed sale
                        // carries.
                        Engine.Instance.LiteDb.GetCollection<VenditaAperta>().DeleteMany(x => x.IdTavolo == vendita.IdTavolo);
                        Engine.Instance.LiteDb.GetCollection<RigaVendita>().DeleteMany(x => x.IdVendita == vendita.Id);
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return OperationResult.Failure(await response.Content.ReadAsStringAsync());
                }

            }
            catch (Exception ex)
            {
                return OperationResult.Failure(ex.Message);
            }
            finally
            {
                client.Dispose();
            }
        }
        /// <summary>
        /// Registers an arrival through api/v2/arrivi/registra. It returns the server's
        /// OperationResult on 2xx, the body text on other statuses, and the exception message on
        /// errors.
        /// </summary>
        public static async Task<OperationResult> OccupaAsync(OccupaTavoloRequest arrivo)
        {
            var client = new HttpClient();
            try
            {

                client.DefaultRequestHeaders.Add("Accept", "application/json");
                string url = "api/v2/arrivi/registra";

                var request = new HttpRequestMessage(HttpMethod.Post, $"{base_url}/{url}");
                request.AggiungiHeaders();
                request.Content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(arrivo));

                var response = await client.SendAsync(request);

                if (response.IsSuccessStatusCode)
                {

                    return Newtonsoft.Json.JsonConvert.DeserializeObject<OperationResult>(await response.Content.ReadAsStringAsync());
                }
                else
                {
                    return OperationResult.Failure(await response.Content.ReadAsStringAsync());
                }

            }
            catch (Exception ex)
            {
                return OperationResult.Failure(ex.Message);
            }
            finally
            {
                client.Dispose();
            }
        }
        /// <summary>
        /// Shares its endpoint with EliminaArrivoAsync. The server receives only the serialized
        /// JSON, so what separates the two calls is the set of fields each request type writes.
        /// </summary>
        public static async Task<OperationResult> PulisciAsync(LiberaTavoloRequest tavolo)
        {
            var client = new HttpClient();
            try
            {

                client.DefaultRequestHeaders.Add("Accept", "application/json");
                string url = "api/v2/arrivi/elimina";

                var request = new HttpRequestMessage(HttpMethod.Post, $"{base_url}/{url}");
                request.AggiungiHeaders();
                request.Content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(tavolo));

                var response = await client.SendAsync(request);

                if (response.IsSuccessStatusCode)
                {

                    return Newtonsoft.Json.JsonConvert.DeserializeObject<OperationResult>(await response.Content.ReadAsStringAsync());
                }
                else
                {
                    return OperationResult.Failure(await response.Content.ReadAsStringAsync());
                }

            }
            catch (Exception ex)
            {
                return OperationResult.Failure(ex.Message);
            }
            finally
            {
                client.Dispose();
            }
        }
        /// <summary>
        /// Adds items to an existing sale. On server success it deletes the local RigaVendita rows
        /// of aggiunta.IdVendita but, unlike the ordering methods, keeps the local VenditaAperta.
        /// </summary>
        public static async Task<OperationResult> AggiungiAsync(AggiungiComandaRequest aggiunta)
        {
            var client = new HttpClient();
            try
            {

                client.DefaultRequestHeaders.Add("Accept", "application/json");
                string url = "api/v2/tavoli/vendita/aggiungi";

                var request = new HttpRequestMessage(HttpMethod.Post, $"{base_url}/{url}");
                request.AggiungiHeaders();
                request.Content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(aggiunta));

                var response = await client.SendAsync(request);

                if (response.IsSuccessStatusCode)
                {
                    var result = Newtonsoft.Json.JsonConvert.DeserializeObject<OperationResult>(await response.Content.ReadAsStringAsync());
                    if (result.IsSuccess)
                    {
                        // Runs only when the server reports success, so rows that failed to send
                        // stay stored locally.
                        Engine.Instance.LiteDb.GetCollection<RigaVendita>().DeleteMany(x => x.IdVendita == aggiunta.IdVendita);

                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return OperationResult.Failure(await response.Content.ReadAsStringAsync());
                }

            }
            catch (Exception ex)
            {
                return OperationResult.Failure(ex.Message);
            }
            finally
            {
                client.Dispose();
            }
        }
        /// <summary>
        /// Wraps the printer list in an OperationResult, unlike the plain list getters, so the
        /// caller gets the server's error text on failure.
        /// </summary>
        public static async Task<OperationResult<IEnumerable<Stampante>>> GetStampantiAsync()
        {
            var client = new HttpClient();
            try
            {
                client.DefaultRequestHeaders.Add("Accept", "application/json");
                var request = new HttpRequestMessage(HttpMethod.Get, $"{base_url}/api/catalogo/stampanti");
                request.AggiungiHeaders();
                var response = await client.SendAsync(request);
                if (response.IsSuccessStatusCode)
                {
                    // A body of "null" gives a success whose value is null.
                    return OperationResult<IEnumerable<Stampante>>.Success(Newtonsoft.Json.JsonConvert.DeserializeObject<IEnumerable<Stampante>>(await response.Content.ReadAsStringAsync()));
                }
                else
                {
                    var result = await response.Content.ReadAsStringAsync();
                    return OperationResult<IEnumerable<Stampante>>.Failure(result);
                }
            }
            catch (Exception ex)
            {
                return OperationResult<IEnumerable<Stampante>>.Failure(ex.Message);
            }
            finally
            {
                client.Dispose();
            }
        }
        /// <summary>
        /// The using declaration disposes the client when the method exits, in place of the finally
        /// blocks used elsewhere. id goes into the path unescaped, and the address comes from
        /// Sessione.Configurazione rather than base_url.
        /// </summary>
        public static async Task<OperationResult> RistampaAsync(string id, RistampaComandaRequest model)
        {
            using var client = new HttpClient();
            try
            {
                client.DefaultRequestHeaders.Add("Accept", "application/json");
                var request = new HttpRequestMessage(HttpMethod.Post, $"http://{ Sessione.Configurazione.Ip }:{ Sessione.Configurazione.Porta }/api/v2/tavoli/comanda/{id}/ristampa");
                request.AggiungiHeaders();
                request.Content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(model));
                var response = await client.SendAsync(request);
                if (response.IsSuccessStatusCode)
                {
                    // Only the status code matters. The reply body is never read, and every
                    // non-2xx status gives the same fixed message.
                    return OperationResult.Success();
                }
                else
                {
                    return OperationResult.Failure("impossibile ristampare la comanda");
                }
            }
            catch (Exception ex)
            {
                return OperationResult.Failure(ex.Message);
            }
        }
        /// <summary>
        /// Changes a sale's total. Both branches return the server's result unchanged and nothing
        /// local is touched; the next four methods share this shape.
        /// </summary>
        public static async Task<OperationResult> CambiaTotaleAsync(CambiaTotaleRequest model)
        {
            var client = new HttpClient();
            try
            {

                client.DefaultRequestHeaders.Add("Accept", "application/json");
                string url = "api/v2/tavoli/vendita/totale/cambia";

                var request = new HttpRequestMessage(HttpMethod.Post, $"{base_url}/{url}");
                request.AggiungiHeaders();
                request.Content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(model));

                var response = await client.SendAsync(request);

                if (response.IsSuccessStatusCode)
                {
                    var result = Newtonsoft.Json.JsonConvert.DeserializeObject<OperationResult>(await response.Content.ReadAsStringAsync());
                    if (result.IsSuccess)
                    {

                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return OperationResult.Failure(await response.Content.ReadAsStringAsync());
                }

            }
            catch (Exception ex)
            {
                return OperationResult.Failure(ex.Message);
            }
            finally
            {
                client.Dispose();
            }
        }
        /// <summary>
        /// Deletes a sale row on the server only; local RigaVendita documents are not changed.
        /// </summary>
        public static async Task<OperationResult> EliminaRigaVenditaAsync(EliminaRigaVenditaRequest model)
        {
            var client = new HttpClient();
            try
            {

                client.DefaultRequestHeaders.Add("Accept", "application/json");
                string url = "api/v2/tavoli/vendita/riga/elimina";

                var request = new HttpRequestMessage(HttpMethod.Post, $"{base_url}/{url}");
                request.AggiungiHeaders();
                request.Content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(model));

                var response = await client.SendAsync(request);

                if (response.IsSuccessStatusCode)
                {
                    var result = Newtonsoft.Json.JsonConvert.DeserializeObject<OperationResult>(await response.Content.ReadAsStringAsync());
                    if (result.IsSuccess)
                    {

                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return OperationResult.Failure(await response.Content.ReadAsStringAsync());
                }

            }
            catch (Exception ex)
            {
                return OperationResult.Failure(ex.Message);
            }
            finally
            {
                client.Dispose();
            }
        }
        /// <summary>
        /// Takes the same request type as EliminaRigaVenditaAsync and differs only in posting to
        /// riga/ripristina.
        /// </summary>
        public static async Task<OperationResult> RipristinaRigaVenditaAsync(EliminaRigaVenditaRequest model)
        {
            var client = new HttpClient();
            try
            {

                client.DefaultRequestHeaders.Add("Accept", "application/json");
                string url = "api/v2/tavoli/vendita/riga/ripristina";

                var request = new HttpRequestMessage(HttpMethod.Post, $"{base_url}/{url}");
                request.AggiungiHeaders();
                request.Content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(model));

                var response = await client.SendAsync(request);

                if (response.IsSuccessStatusCode)
                {
                    var result = Newtonsoft.Json.JsonConvert.DeserializeObject<OperationResult>(await response.Content.ReadAsStringAsync());
                    if (result.IsSuccess)
                    {

                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return OperationResult.Failure(await response.Content.ReadAsStringAsync());
                }

            }
            catch (Exception ex)
            {
                return OperationResult.Failure(ex.Message);
            }
            finally
            {
                client.Dispose();
            }
        }
        /// <summary>
        /// This overload is chosen when the argument is an AggiungiDiNuovoRequest. It posts to
        /// riga/riordina and, unlike the AggiungiComandaRequest overload, deletes nothing locally.
        /// </summary>
        public static async Task<OperationResult> AggiungiAsync(AggiungiDiNuovoRequest aggiunta)
        {
            var client = new HttpClient();
            try
            {

                client.DefaultRequestHeaders.Add("Accept", "application/json");
                string url = "api/v2/tavoli/vendita/riga/riordina";

                var request = new HttpRequestMessage(HttpMethod.Post, $"{base_url}/{url}");
                request.AggiungiHeaders();
                request.Content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(aggiunta));

                var response = await client.SendAsync(request);

                if (response.IsSuccessStatusCode)
                {
                    var result = Newtonsoft.Json.JsonConvert.DeserializeObject<OperationResult>(await response.Content.ReadAsStringAsync());
                    if (result.IsSuccess)
                    {

                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return OperationResult.Failure(await response.Content.ReadAsStringAsync());
                }

            }
            catch (Exception ex)
            {
                return OperationResult.Failure(ex.Message);
            }
            finally
            {
                client.Dispose();
            }
        }
        /// <summary>
        /// Posts to vendita/segue and passes the server's result through, with no local side
        /// effects.
        /// </summary>
        public static async Task<OperationResult> SegueAsync(SegueUscitaRequest segue)
        {
            var client = new HttpClient();
            try
            {

                client.DefaultRequestHeaders.Add("Accept", "application/json");
                string url = "api/v2/tavoli/vendita/segue";

                var request = new HttpRequestMessage(HttpMethod.Post, $"{base_url}/{url}");
                request.AggiungiHeaders();
                request.Content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(segue));

                var response = await client.SendAsync(request);

                if (response.IsSuccessStatusCode)
                {
                    var result = Newtonsoft.Json.JsonConvert.DeserializeObject<OperationResult>(await response.Content.ReadAsStringAsync());
                    if (result.IsSuccess)
                    {

                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return OperationResult.Failure(await response.Content.ReadAsStringAsync());
                }

            }
            catch (Exception ex)
            {
                return OperationResult.Failure(ex.Message);
            }
            finally
            {
                client.Dispose();
            }
        }
        /// <summary>
        /// Downloads the general configuration and keeps it as the single document of its local
        /// collection.
        /// </summary>
        public static async Task<OperationResult> GetConfigurazioneAsync()
        {
            try
            {

                using var client = new HttpClient();

                client.DefaultRequestHeaders.Add("Accept", "application/json");
                var request = new HttpRequestMessage(HttpMethod.Get, $"http://{ Sessione.Configurazione.Ip }:{ Sessione.Configurazione.Porta }/api/v2/configurazione");
                request.AggiungiHeaders();

                var response = await client.SendAsync(request);
                if (response.IsSuccessStatusCode)
                {

                    var cfg = Newtonsoft.Json.JsonConvert.DeserializeObject<ConfigurazioneGeneraleV2>(await response.Content.ReadAsStringAsync());
                    // The drop runs only after the download and parsing succeed, so a failed
                    // request keeps the previous copy. nameof yields the type name, which is
                    // LiteDB's default collection name for GetCollection<T>(). If the Insert then
                    // throws, the collection is left empty and the failure is returned.
                    Engine.Instance.LiteDb.DropCollection(nameof(ConfigurazioneGeneraleV2));
                    Engine.Instance.LiteDb.GetCollection<ConfigurazioneGeneraleV2>().Insert(cfg);
                    return OperationResult.Success();
                }
                else
                {

                    return OperationResult.Failure("Impossibile aggiornare configurazione");
                }
            }
            catch (Exception ex)
            {
                return OperationResult.Failure(ex.Message);
            }
        }
        /// <summary>
        /// Replaces the local categories with the server's list.
        /// </summary>
        public static async Task<OperationResult> GetCategorieAsync()
        {
            try
            {
                using var client = new HttpClient();

                client.DefaultRequestHeaders.Add("Accept", "application/json");
                var request = new HttpRequestMessage(HttpMethod.Get, $"http://{ Sessione.Configurazione.Ip }:{ Sessione.Configurazione.Porta }/api/catalogo/categorie");

                request.AggiungiHeaders();


                var response = await client.SendAsync(request);
                if (response.IsSuccessStatusCode)
                {
                    var categorie = Newtonsoft.Json.JsonConvert.DeserializeObject<IEnumerable<Categoria>>(await response.Content.ReadAsStringAsync());
                    // Dropping a collection also removes its indexes, so the index on Numero is
                    // rebuilt after every insert. It is non-unique, so several categories may
                    // share a number.
                    Engine.Instance.LiteDb.DropCollection(nameof(Categoria));
                    Engine.Instance.LiteDb.GetCollection<Categoria>().Insert(categorie);
                    Engine.Instance.LiteDb.GetCollection<Categoria>().EnsureIndex(x => x.Numero, false);
                    return OperationResult.Success();
                }
                else
                {

                    return OperationResult.Failure("Impossibile aggiornare categorie");
                }
            }
            catch (Exception ex)
            {
                return OperationResult.Failure(ex.Message);
            }



        }
        /// <summary>
        /// Replaces the local product list in the same way as GetCategorieAsync.
        /// </summary>
        public static async Task<OperationResult> GetProdottiAsync()
        {
            try
            {
                using var client = new HttpClient();

                client.DefaultRequestHeaders.Add("Accept", "application/json");
                var request = new HttpRequestMessage(HttpMethod.Get, $"http://{ Sessione.Configurazione.Ip }:{ Sessione.Configurazione.Porta }/api/catalogo/prodotti");

                request.AggiungiHeaders();


                var response = await client.SendAsync(request);
                if (response.IsSuccessStatusCode)
                {
                    var prodotti = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Prodotto>>(await response.Content.ReadAsStringAsync());
                    Engine.Instance.LiteDb.DropCollection(nameof(Prodotto));
                    Engine.Instance.LiteDb.GetCollection<Prodotto>().Insert(prodotti);
                    // The index named "Nome" is built on the expression LOWER($.Nome). Queries
                    // written with that same lower-case expression can use it for case-insensitive
                    // name lookups. The Categorie index is non-unique.
                    Engine.Instance.LiteDb.GetCollection<Prodotto>().EnsureIndex("Nome", "LOWER($.Nome)");
                    Engine.Instance.LiteDb.GetCollection<Prodotto>().EnsureIndex(x => x.Categorie, false);
                    return OperationResult.Success();
                }
                else
                {

                    return OperationResult.Failure("Impossibile aggiornare prodotti");
                }
            }
            catch (Exception ex)
            {
                return OperationResult.Failure(ex.Message);
            }

        }
        /// <summary>
        /// Replaces the local ingredient list with the server's copy.
        /// </summary>
        public static async Task<OperationResult> GetIngredientiAsync()
        {
            try
            {
                using var client = new HttpClient();

                client.DefaultRequestHeaders.Add("Accept", "application/json");
                var request = new HttpRequestMessage(HttpMethod.Get, $"http://{ Sessione.Configurazione.Ip }:{ Sessione.Configurazione.Porta }/api/catalogo/ingredienti");

                request.AggiungiHeaders();


                var response = await client.SendAsync(request);
                if (response.IsSuccessStatusCode)
                {
                    var ingredienti = Newtonsoft.Json.JsonConvert.DeserializeObject<IEnumerable<Ingrediente>>(await response.Content.ReadAsStringAsync());
                    // DeleteAll removes the documents but keeps the collection and any indexes on
                    // it, unlike the DropCollection used for configuration, categories and
                    // products. The remaining catalogue methods replace data the same way.
                    Engine.Instance.LiteDb.GetCollection<Ingrediente>().DeleteAll();
                    Engine.Instance.LiteDb.GetCollection<Ingrediente>().Insert(ingredienti);
                    return OperationResult.Success();
                }
                else
                {

                    return OperationResult.Failure("Impossibile aggiornare ingredienti");
                }
            }
            catch (Exception ex)
            {
                return OperationResult.Failure(ex.Message);
            }


        }
        public static async Task<OperationResult> GetAssociazioniIngredientiAsync()
        {
            try
            {
                using var client = new HttpClient();

                client.DefaultRequestHeaders.Add("Accept", "application/json");
                var request = new HttpRequestMessage(HttpMethod.Get, $"http://{ Sessione.Configurazione.Ip }:{ Sessione.Configurazione.Porta }/api/catalogo/ingredienti/associazioni");

                request.AggiungiHeaders();


                var response = await client.SendAsync(request);
                if (response.IsSuccessStatusCode)
                {
                    // Stored exactly as received; no index is created on these links.
                    var associazioni = Newtonsoft.Json.JsonConvert.DeserializeObject<IEnumerable<AssociazioneIngredienteProdotto>>(await response.Content.ReadAsStringAsync());
                    Engine.Instance.LiteDb.GetCollection<AssociazioneIngredienteProdotto>().DeleteAll();
                    Engine.Instance.LiteDb.GetCollection<AssociazioneIngredienteProdotto>().Insert(associazioni);
                    return OperationResult.Success();
                }
                else
                {

                    return OperationResult.Failure("Impossibile aggiornare associazioni");
                }
            }
            catch (Exception ex)
            {
                return OperationResult.Failure(ex.Message);
            }


        }
        public static async Task<OperationResult> GetOpzioniAsync()
        {
            try
            {
                using var client = new HttpClient();

                client.DefaultRequestHeaders.Add("Accept", "application/json");
                var request = new HttpRequestMessage(HttpMethod.Get, $"http://{ Sessione.Configurazione.Ip }:{ Sessione.Configurazione.Porta }/api/catalogo/prodotti/opzioni");

                request.AggiungiHeaders();


                var response = await client.SendAsync(request);
                if (response.IsSuccessStatusCode)
                {
                    var opzioni = Newtonsoft.Json.JsonConvert.DeserializeObject<IEnumerable<OpzioneProdotto>>(await response.Content.ReadAsStringAsync());
                    Engine.Instance.LiteDb.GetCollection<OpzioneProdotto>().DeleteAll();
                    Engine.Instance.LiteDb.GetCollection<OpzioneProdotto>().Insert(opzioni);
                    return OperationResult.Success();
                }
                else
                {

                    return OperationResult.Failure("Impossibile aggiornare opzioni");
                }
            }
            catch (Exception ex)
            {
                return OperationResult.Failure(ex.Message);
            }


        }
        public static async Task<OperationResult> GetValoriAsync()
        {
            try
            {
                using var client = new HttpClient();

                client.DefaultRequestHeaders.Add("Accept", "application/json");
                var request = new HttpRequestMessage(HttpMethod.Get, $"http://{ Sessione.Configurazione.Ip }:{ Sessione.Configurazione.Porta }/api/catalogo/prodotti/opzioni/valori");

                request.AggiungiHeaders();


                var response = await client.SendAsync(request);
                if (response.IsSuccessStatusCode)
                {
                    var valori = Newtonsoft.Json.JsonConvert.DeserializeObject<IEnumerable<OpzioneProdottoValore>>(await response.Content.ReadAsStringAsync());
                    Engine.Instance.LiteDb.GetCollection<OpzioneProdottoValore>().DeleteAll();
                    Engine.Instance.LiteDb.GetCollection<OpzioneProdottoValore>().Insert(valori);
                    return OperationResult.Success();
                }
                else
                {

                    return OperationResult.Failure("Impossibile aggiornare opzioni");
                }
            }
            catch (Exception ex)
            {
                return OperationResult.Failure(ex.Message);
            }


        }
        public static async Task<OperationResult> GetAssociazioniProdottoAsync()
        {
            try
            {
                using var client = new HttpClient();

                client.DefaultRequestHeaders.Add("Accept", "application/json");
                var request = new HttpRequestMessage(HttpMethod.Get, $"http://{ Sessione.Configurazione.Ip }:{ Sessione.Configurazione.Porta }/api/catalogo/prodotti/opzioni/associazioni");

                request.AggiungiHeaders();


                var response = await client.SendAsync(request);
                if (response.IsSuccessStatusCode)
                {
                    var associazioni = Newtonsoft.Json.JsonConvert.DeserializeObject<IEnumerable<AssociazioneOpzioneProdotto>>(await response.Content.ReadAsStringAsync());
                    Engine.Instance.LiteDb.GetCollection<AssociazioneOpzioneProdotto>().DeleteAll();
                    Engine.Instance.LiteDb.GetCollection<AssociazioneOpzioneProdotto>().Insert(associazioni);
                    return OperationResult.Success();
                }
                else
                {

                    return OperationResult.Failure("Impossibile aggiornare associazioni");
                }
            }
            catch (Exception ex)
            {
                return OperationResult.Failure(ex.Message);
            }


        }
        public static async Task<OperationResult> GetImpastiAsync()
        {
            try
            {
                using var client = new HttpClient();

                client.DefaultRequestHeaders.Add("Accept", "application/json");
                var request = new HttpRequestMessage(HttpMethod.Get, $"http://{ Sessione.Configurazione.Ip }:{ Sessione.Configurazione.Porta }/api/catalogo/prodotti/impasti");

                request.AggiungiHeaders();


                var response = await client.SendAsync(request);
                if (response.IsSuccessStatusCode)
                {
                    var impasti = Newtonsoft.Json.JsonConvert.DeserializeObject<IEnumerable<Impasto>>(await response.Content.ReadAsStringAsync());
                    Engine.Instance.LiteDb.GetCollection<Impasto>().DeleteAll();
                    Engine.Instance.LiteDb.GetCollection<Impasto>().Insert(impasti);
                    return OperationResult.Success();
                }
                else
                {

                    return OperationResult.Failure("Impossibile aggiornare impasti");
                }
            }
            catch (Exception ex)
            {
                return OperationResult.Failure(ex.Message);
            }


        }
        /// <summary>
        /// Replaces the local dough-to-product links; as with the other catalogue methods, a
        /// non-2xx reply leaves the old data in place.
        /// </summary>
        public static async Task<OperationResult> GetAssociazioniImpastiAsync()
        {
            try
            {
                using var client = new HttpClient();

                client.DefaultRequestHeaders.Add("Accept", "application/json");
                var request = new HttpRequestMessage(HttpMethod.Get, $"http://{ Sessione.Configurazione.Ip }:{ Sessione.Configurazione.Porta }/api/catalogo/prodotti/impasti/associazioni");

                request.AggiungiHeaders();


                var response = await client.SendAsync(request);
                if (response.IsSuccessStatusCode)
                {
                    var associazioni = Newtonsoft.Json.JsonConvert.DeserializeObject<IEnumerable<AssociazioneImpastoProdotto>>(await response.Content.ReadAsStringAsync());
                    Engine.Instance.LiteDb.GetCollection<AssociazioneImpastoProdotto>().DeleteAll();
                    Engine.Instance.LiteDb.GetCollection<AssociazioneImpastoProdotto>().Insert(associazioni);
                    return OperationResult.Success();
                }
                else
                {

                    return OperationResult.Failure("Impossibile aggiornare associazioni");
                }
            }
            catch (Exception ex)
            {
                return OperationResult.Failure(ex.Message);
            }


        }
        /// <summary>
        /// Returns the take-away time slots as the server formats them, with an empty list on any
        /// failure.
        /// </summary>
        public static async Task<IEnumerable<string>> GetOrariAsync()
        {


            try
            {
                using var client = new HttpClient();

                client.DefaultRequestHeaders.Add("Accept", "application/json");
                var request = new HttpRequestMessage(HttpMethod.Get, $"http://{ Sessione.Configurazione.Ip }:{ Sessione.Configurazione.Porta }/api/v3/asporto/orari");

                request.AggiungiHeaders();


                var response = await client.SendAsync(request);
                if (response.IsSuccessStatusCode)
                {
                    // A body of "null" returns null here instead of an empty list.
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<IEnumerable<string>>(await response.Content.ReadAsStringAsync());
                }
                else
                {

                    return new List<string>();
                }
            }
            catch (Exception)
            {
                return new List<string>();
            }


        }
        /// <summary>
        /// Runs the catalogue downloads one after another, each awaited before the next starts.
        /// Each Get method catches its own errors and returns a failure, so a failed step does not
        /// stop the later ones, and those still replace their local collections.
        /// </summary>
        public static async Task<OperationResult> SincronizzaAsync()
        {
            try
            {
                // Every download is tried; the first failure is the result.
                var risultati = new List<OperationResult>();
                risultati.Add(await GetConfigurazioneAsync());
                risultati.Add(await GetCategorieAsync());
                risultati.Add(await GetProdottiAsync());
                risultati.Add(await GetIngredientiAsync());
                risultati.Add(await GetAssociazioniIngredientiAsync());
                risultati.Add(await GetOpzioniAsync());
                risultati.Add(await GetValoriAsync());
                risultati.Add(await GetAssociazioniProdottoAsync());
                risultati.Add(await GetImpastiAsync());
                risultati.Add(await GetAssociazioniImpastiAsync());
                // Example: if categories and dough both fail, "Impossibile aggiornare categorie"
                // is returned because it comes earlier in the list. If all ten succeed, a new
                // Success is returned.
                return risultati.FirstOrDefault(x => !x.IsSuccess) ?? OperationResult.Success();
            }
            catch (Exception ex)
            {
                // Reached only by errors outside the individual downloads, since each of them
                // already turns its own exceptions into results.
                return OperationResult.Failure(ex.Message);
            }


        }
        /// <summary>
        /// Lists open take-away sales from the server. The result is empty when the status is not
        /// 2xx or anything throws, so "none open" and "request failed" look the same.
        /// </summary>
        public static async Task<IEnumerable<VenditaAperta>> GetListaAsportoAsync()
        {
            try
            {
                using var client = new HttpClient();

                client.DefaultRequestHeaders.Add("Accept", "application/json");
                var request = new HttpRequestMessage(HttpMethod.Get, $"http://{ Sessione.Configurazione.Ip }:{ Sessione.Configurazione.Porta }/api/v3/asporto/lista");

                request.AggiungiHeaders();


                var response = await client.SendAsync(request);
                if (response.IsSuccessStatusCode)
                {
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<List<VenditaAperta>>(await response.Content.ReadAsStringAsync());
                }
                else
                {

                    return new List<VenditaAperta>();
                }
            }
            catch (Exception)
            {
                return new List<VenditaAperta>();
            }


        }
        /// <summary>
        /// Posts a table alias to the v3 endpoint.
        /// </summary>
        public static async Task<OperationResult> AliasTavoloAsync(AliasTavoloRequest alias)
        {
            var client = new HttpClient();
            try
            {

                client.DefaultRequestHeaders.Add("Accept", "application/json");
                string url = "api/v3/tavoli/alias";

                var request = new HttpRequestMessage(HttpMethod.Post, $"{base_url}/{url}");
                request.AggiungiHeaders();
                request.Content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(alias));

                var response = await client.SendAsync(request);

                if (response.IsSuccessStatusCode)
                {
                    // On 2xx the body is not read, so a server result with IsSuccess false still
                    // comes back here as a success.
                    return OperationResult.Success();
                }
                else
                {
                    return OperationResult.Failure(await response.Content.ReadAsStringAsync());
                }

            }
            catch (Exception ex)
            {
                return OperationResult.Failure(ex.Message);
            }
            finally
            {
                client.Dispose();
            }
        }

    }
}
