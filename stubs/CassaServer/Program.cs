// Stand-in for the till server ("cassa"), which can't be had here: the endpoints that pririto's
// RestManager and WebHookManager call, bound to the address given with --urls.
// Bodies come as text/plain JSON (new StringContent(json)) and answers are Newtonsoft JSON, as the
// client reads them: PascalCase, enums as ints.
using System.Text;
using Newtonsoft.Json;
using Zennebex.Cassa.Domain;

namespace CassaServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Crea(args).Run();
        }

        /// <summary>
        /// Builds the server with its own state, fresh from dati.json beside the assembly.
        /// </summary>
        public static WebApplication Crea(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            var cassa = new Cassa(Path.Combine(AppContext.BaseDirectory, "dati.json"));
            builder.Services.AddSingleton(cassa);
            var app = builder.Build();

            app.UseRouting();

            // Answers read as raw JSON; a refusal is a non-2xx status with the message as text.
            IResult Raw(Func<object> azione)
            {
                try
                {
                    return Results.Content(cassa.Json(azione), "application/json", Encoding.UTF8);
                }
                catch (ErroreCassa e)
                {
                    return Results.Text(e.Message, "text/plain", Encoding.UTF8, e.Stato);
                }
            }
            // Answers read as OperationResult; a refusal is IsSuccess false with the message.
            IResult Or(Func<object> azione)
            {
                try
                {
                    return Results.Content(cassa.Json(() => Esito(azione())), "application/json", Encoding.UTF8);
                }
                catch (ErroreCassa e)
                {
                    return Results.Content(JsonConvert.SerializeObject(new { IsSuccess = false, e.Message }), "application/json", Encoding.UTF8);
                }
            }

            app.MapPost("/api/login", (HttpRequest q) => Con<Richiesta>(q, r => Raw(() => Esito(cassa.Accedi(r.Pin)))));
            app.MapGet("/api/v2/situazione/tavoli", () => Raw(() => cassa.Dati.Tavoli));
            app.MapPost("/api/v2/situazione/aggiornamento", (HttpRequest q) => Con<LetturaDati>(q, r => Raw(() => cassa.Aggiornamento(r.Data))));
            app.MapGet("/api/v2/tavoli/comanda/{idTavolo}", (string idTavolo) => Raw(() => cassa.VenditaDelTavolo(idTavolo)));

            app.MapPost("/api/v2/arrivi/registra", (HttpRequest q) => Con<Richiesta>(q, r => Or(() => cassa.RegistraArrivo(r))));
            app.MapGet("/api/v2/arrivi/lista", () => Raw(() => cassa.Arrivi));
            app.MapPost("/api/v2/arrivi/elimina", (HttpRequest q) => Con<Richiesta>(q, r => Or(() => cassa.EliminaArrivo(r))));

            app.MapPost("/api/v2/tavoli/ordina", (HttpRequest q) => Con<VenditaAperta>(q, v => Or(() => cassa.OrdinaAlTavolo(v))));
            app.MapPost("/api/v2/tavoli/vendita/aggiungi", (HttpRequest q) => Con<Richiesta>(q, r => Or(() => cassa.Aggiungi(r))));
            app.MapPost("/api/v2/tavoli/vendita/riga/riordina", (HttpRequest q) => Con<Richiesta>(q, r => Or(() => cassa.Riordina(r))));
            app.MapPost("/api/v2/tavoli/vendita/riga/elimina", (HttpRequest q) => Con<Richiesta>(q, r => Or(() => cassa.Elimina(r, true))));
            app.MapPost("/api/v2/tavoli/vendita/riga/ripristina", (HttpRequest q) => Con<Richiesta>(q, r => Or(() => cassa.Elimina(r, false))));
            app.MapPost("/api/v2/tavoli/vendita/totale/cambia", (HttpRequest q) => Con<Richiesta>(q, r => Or(() => cassa.CambiaTotale(r))));
            app.MapPost("/api/v2/tavoli/vendita/segue", (HttpRequest q) => Con<Richiesta>(q, r => Or(() => cassa.Segue(r))));
            app.MapPost("/api/v2/tavoli/preconto", (HttpRequest q) => Con<Richiesta>(q, r => Or(() => cassa.Preconto(r))));
            app.MapPost("/api/v2/tavoli/comanda/{idVendita}/ristampa", (string idVendita, HttpRequest q) => Con<Richiesta>(q, r => Raw(() => Esito(cassa.Ristampa(idVendita, r)))));
            app.MapPost("/api/v3/tavoli/alias", (HttpRequest q) => Con<Richiesta>(q, r => Raw(() => Esito(cassa.Alias(r)))));

            app.MapPost("/api/v3/asporto/ordina", (HttpRequest q) => Con<VenditaAperta>(q, v => Or(() => cassa.OrdinaAsporto(v))));
            app.MapGet("/api/v3/asporto/lista", () => Raw(() => cassa.Asporti));
            app.MapGet("/api/v3/asporto/orari", () => Raw(() => cassa.Dati.Orari));

            app.MapGet("/api/v2/configurazione", () => Raw(() => cassa.Dati.Configurazione));
            app.MapGet("/api/catalogo/stampanti", () => Raw(() => cassa.Dati.Stampanti));
            app.MapGet("/api/catalogo/categorie", () => Raw(() => cassa.Dati.Categorie));
            app.MapGet("/api/catalogo/prodotti", () => Raw(() => cassa.Dati.Prodotti));
            app.MapGet("/api/catalogo/ingredienti", () => Raw(() => cassa.Dati.Ingredienti));
            app.MapGet("/api/catalogo/ingredienti/associazioni", () => Raw(() => cassa.Dati.AssociazioniIngredienti));
            app.MapGet("/api/catalogo/prodotti/opzioni", () => Raw(() => cassa.Dati.Opzioni));
            app.MapGet("/api/catalogo/prodotti/opzioni/valori", () => Raw(() => cassa.Dati.Valori));
            app.MapGet("/api/catalogo/prodotti/opzioni/associazioni", () => Raw(() => cassa.Dati.AssociazioniOpzioni));
            app.MapGet("/api/catalogo/prodotti/impasti", () => Raw(() => cassa.Dati.Impasti));
            app.MapGet("/api/catalogo/prodotti/impasti/associazioni", () => Raw(() => cassa.Dati.AssociazioniImpasti));

            app.MapPost("/api/webhook/registra", (HttpRequest q) => Con<WebHookSubscription>(q, s =>
            {
                s.Ip = q.HttpContext.Connection.RemoteIpAddress?.ToString();
                return Or(() => cassa.Registra(s));
            }));
            return app;
        }

        /// <summary>
        /// OperationResult as the client reads it: it takes Value, or Result when Value is null.
        /// </summary>
        private static object Esito(object valore)
        {
            return new { IsSuccess = true, Message = (string)null, Value = valore, Result = valore };
        }

        /// <summary>
        /// Reads the body as JSON whatever its Content-Type; an empty or broken body is a 400.
        /// </summary>
        private static async Task<IResult> Con<T>(HttpRequest q, Func<T, IResult> risposta) where T : class
        {
            T richiesta = null;
            try
            {
                using var lettore = new StreamReader(q.Body, Encoding.UTF8);
                richiesta = JsonConvert.DeserializeObject<T>(await lettore.ReadToEndAsync());
            }
            catch (JsonException)
            {
            }
            return richiesta == null ? Results.Text("RICHIESTA NON VALIDA", "text/plain", Encoding.UTF8, 400) : risposta(richiesta);
        }
    }
}
