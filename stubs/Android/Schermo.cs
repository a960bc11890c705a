// Stand-in for the Android device's screen (no Android workload here): a text screen that prints
// the page on top, numbers what can be tapped or typed into, and shows the dialogs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public class Schermo
    {
        private sealed class Azione
        {
            public Action Tocca;
            public Action<string> Scrivi;
        }

        internal sealed class Dialogo
        {
            public string Testo;
            public List<string> Scelte = new List<string>();
            public string Annulla;
            public bool Richiesta;
            public Action<string> Esito;
        }

        private readonly List<Azione> _azioni = new List<Azione>();
        private readonly List<Dialogo> _dialoghi = new List<Dialogo>();
        private readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> _elementi = new ConditionalWeakTable<ItemsView, Dictionary<object, View>>();
        private readonly Timer _controllo;
        private FormsAppCompatActivity _activity;
        private Page _visibile;

        public static Schermo Corrente { get; private set; }

        public Schermo(bool tablet)
        {
            Corrente?.Chiudi();
            Corrente = this;
            Tablet = tablet;
            Ui = new CicloUi();
            Dialoghi = new DialoghiSchermo(this);
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (p, a) =>
                Apri(Testo(a.Title, a.Message), Scelte(a.Accept, a.Cancel), null, r => a.SetResult(r != null && r == a.Accept)));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (p, a) =>
                Apri(a.Title, Scelte((a.Buttons ?? new string[0]).Concat(new[] { a.Destruction, a.Cancel }).ToArray()), null, a.SetResult));
            // The prompt's Accept text, placeholder, initial value, keyboard and maximum length
            // are ignored here, unlike Android, which shows or applies them. An answer equal to
            // the Cancel text counts as cancelling.
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (p, a) =>
                Apri(Testo(a.Title, a.Message), null, a.Cancel, a.SetResult));
            // Pages appear and disappear as the one on top changes, as a renderer would tell them.
            _controllo = new Timer(_ => Ui.Accoda(AggiornaPagine), null, 50, 50);
        }

        public bool Tablet { get; }
        public CicloUi Ui { get; }
        public IUserDialogs Dialoghi { get; }
        public bool Chiuso { get; private set; }

        /// <summary>
        /// Texts shown for a moment (loading indicators), as they come.
        /// </summary>
        public event Action<string> Messaggio;

        /// <summary>
        /// Launches the activity that the assembly marks as MainLauncher.
        /// </summary>
        public void Avvia(System.Reflection.Assembly app)
        {
            var tipo = app.GetTypes().First(t => t.GetCustomAttributes(typeof(global::Android.App.ActivityAttribute), false)
                .Cast<global::Android.App.ActivityAttribute>().Any(a => a.MainLauncher));
            var activity = (global::Android.App.Activity)Activator.CreateInstance(tipo);
            Ui.Invoca(() => activity.PerformCreate(null));
        }

        internal void Mostra(FormsAppCompatActivity activity)
        {
            _activity = activity;
        }

        public void Chiudi()
        {
            Chiuso = true;
            _controllo.Dispose();
            Ui.Ferma();
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            MessagingCenter.Unsubscribe<Page, PromptArguments>(this, Page.PromptSignalName);
        }

        internal void Avvisa(string testo)
        {
            Messaggio?.Invoke(testo);
        }

        /// <summary>
        /// Waits until the UI thread has had nothing to do for a moment.
        /// </summary>
        public void AttendiQuiete(int millisecondi = 200, int massimo = 5000)
        {
            var fine = DateTime.Now.AddMilliseconds(massimo);
            var quieto = 0;
            while (quieto < millisecondi && DateTime.Now < fine)
            {
                Thread.Sleep(20);
                quieto = Ui.Inattivo ? quieto + 20 : 0;
            }
        }

        #region Input

        /// <summary>
        /// One line of input: an answer to the dialog on top, or tap N, type N text, back, sleep,
        /// resume, quit.
        /// </summary>
        public void Esegui(string riga)
        {
            riga = (riga ?? "").Trim();
            Dialogo dialogo;
            lock (_dialoghi) dialogo = _dialoghi.FirstOrDefault();
            if (dialogo != null)
            {
                Rispondi(dialogo, riga);
                return;
            }
            var parti = riga.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            var comando = parti.Length > 0 ? parti[0].ToLowerInvariant() : "";
            Ui.Invoca(() =>
            {
                switch (comando)
                {
                    case "tap":
                        Trova(parti)?.Tocca?.Invoke();
                        break;
                    case "type":
                        Trova(parti)?.Scrivi?.Invoke(parti.Length > 2 ? parti[2] : "");
                        break;
                    case "back":
                        _activity?.OnBackPressed();
                        break;
                    case "sleep":
                        _activity?.PerformPause();
                        break;
                    case "resume":
                        _activity?.PerformResume();
                        break;
                    case "quit":
                        Chiudi();
                        break;
                }
                AggiornaPagine();
            });
        }

        private Azione Trova(string[] parti)
        {
            int n;
            if (parti.Length < 2 || !int.TryParse(parti[1], out n) || n < 1 || n > _azioni.Count)
                return null;
            return _azioni[n - 1];
        }

        private void Rispondi(Dialogo dialogo, string riga)
        {
            string esito;
            // The back button dismisses a dialog with no choice, as on a phone.
            if (string.Equals(riga, "back", StringComparison.OrdinalIgnoreCase))
            {
                esito = null;
            }
            else if (dialogo.Richiesta)
            {
                esito = riga == dialogo.Annulla ? null : riga;
            }
            else
            {
                int n;
                esito = int.TryParse(riga, out n) && n >= 1 && n <= dialogo.Scelte.Count
                    ? dialogo.Scelte[n - 1]
                    : dialogo.Scelte.FirstOrDefault(s => string.Equals(s, riga, StringComparison.OrdinalIgnoreCase));
                // An alert with one button is closed by any answer.
                if (esito == null && dialogo.Scelte.Count > 1)
                    return;
                esito = esito ?? dialogo.Scelte.FirstOrDefault();
            }
            lock (_dialoghi) _dialoghi.Remove(dialogo);
            Ui.Invoca(() => dialogo.Esito(esito));
        }

        internal void Apri(string testo, List<string> scelte, string annulla, Action<string> esito)
        {
            var dialogo = new Dialogo { Testo = testo, Scelte = scelte ?? new List<string>(), Annulla = annulla, Richiesta = scelte == null, Esito = esito };
            lock (_dialoghi) _dialoghi.Add(dialogo);
        }

        internal static List<string> Scelte(params string[] scelte)
        {
            return scelte.Where(s => !string.IsNullOrEmpty(s)).ToList();
        }

        internal static string Testo(string titolo, string messaggio)
        {
            return string.Join(" - ", new[] { titolo, messaggio }.Where(s => !string.IsNullOrEmpty(s)));
        }

        #endregion

        #region Pages

        private Page PaginaVisibile()
        {
            var main = Application.Current?.MainPage;
            if (main == null)
                return null;
            var modali = main.Navigation.ModalStack;
            var pagina = modali.Count > 0 ? modali.Last() : main;
            ((IVisualElementController)pagina).IsPlatformEnabled = true;
            while (pagina is IPageContainer<Page> contenitore && contenitore.CurrentPage != null)
            {
                pagina = contenitore.CurrentPage;
                ((IVisualElementController)pagina).IsPlatformEnabled = true;
            }
            return pagina;
        }

        private void AggiornaPagine()
        {
            if (Chiuso)
                return;
            var pagina = PaginaVisibile();
            if (pagina == _visibile)
                return;
            var precedente = _visibile;
            _visibile = pagina;
            precedente?.SendDisappearing();
            pagina?.SendAppearing();
        }

        #endregion

        #region Drawing

        /// <summary>
        /// The page on top as text; what can be tapped or typed into is numbered, and the dialog
        /// waiting for an answer comes last.
        /// </summary>
        public string Testo()
        {
            return Ui.Invoca(() =>
            {
                AggiornaPagine();
                _azioni.Clear();
                var sb = new StringBuilder();
                var pagina = PaginaVisibile();
                if (pagina != null)
                {
                    sb.AppendLine("==== " + (string.IsNullOrEmpty(pagina.Title) ? pagina.GetType().Name : pagina.Title) + " ====");
                    Disegna(pagina, sb, false);
                }
                Dialogo dialogo;
                lock (_dialoghi) dialogo = _dialoghi.FirstOrDefault();
                if (dialogo != null)
                {
                    sb.AppendLine("---- " + dialogo.Testo);
                    if (dialogo.Richiesta)
                        sb.AppendLine("     (scrivi il testo" + (dialogo.Annulla != null ? ", o " + dialogo.Annulla + " per annullare)" : ")"));
                    for (int i = 0; i < dialogo.Scelte.Count; i++)
                        sb.AppendLine("  " + (i + 1) + ") " + dialogo.Scelte[i]);
                }
                return sb.ToString();
            });
        }

        private int Numera(Action tocca, Action<string> scrivi = null)
        {
            _azioni.Add(new Azione { Tocca = tocca, Scrivi = scrivi });
            return _azioni.Count;
        }

        private static bool HaTocco(View v)
        {
            return v.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
        }

        private static void Tocco(View v)
        {
            foreach (var t in v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                t.SendTapped(v);
        }

        /// <summary>
        /// Inside a tappable row the labels and check marks are printed on the row's own line.
        /// </summary>
        private void Disegna(Element e, StringBuilder sb, bool inRiga)
        {
            if (e is VisualElement ve && !ve.IsVisible)
                return;
            switch (e)
            {
                case Button b:
                    sb.AppendLine("[" + Numera(() => { if (b.IsEnabled) b.SendClicked(); }) + "] " + b.Text + (b.IsEnabled ? "" : " (disattivo)"));
                    return;
                case ImageButton ib:
                    sb.AppendLine("[" + Numera(() => { if (ib.IsEnabled) ((IButtonController)ib).SendClicked(); }) + "] <" + (ib.GetType() == typeof(ImageButton) ? Immagine(ib.Source) : ib.GetType().Name) + ">");
                    return;
                case InputView iv:
                    var placeholder = (iv as Entry)?.Placeholder ?? (iv as Editor)?.Placeholder;
                    var scritto = (iv as Entry)?.IsPassword == true ? new string('*', iv.Text?.Length ?? 0) : iv.Text;
                    var campo = "____ " + (string.IsNullOrEmpty(scritto) ? "(" + placeholder + ")" : scritto);
                    sb.AppendLine(iv.IsEnabled ? "[" + Numera(null, t => { iv.Text = t; (iv as Entry)?.SendCompleted(); }) + "] " + campo : campo);
                    return;
                case Label l when !inRiga || HaTocco(l):
                    var testo = l.FormattedText?.ToString() ?? l.Text;
                    if (HaTocco(l))
                        sb.AppendLine("[" + Numera(() => Tocco(l)) + "] " + testo);
                    else if (!string.IsNullOrWhiteSpace(testo))
                        sb.AppendLine(testo);
                    return;
                case Switch sw when !inRiga:
                    sb.AppendLine("[" + Numera(() => sw.IsToggled = !sw.IsToggled) + "] " + (sw.IsToggled ? "(SI)" : "(NO)"));
                    return;
                case CheckBox cb when !inRiga:
                    sb.AppendLine("[" + Numera(() => cb.IsChecked = !cb.IsChecked) + "] " + (cb.IsChecked ? "[x]" : "[ ]"));
                    return;
                case RadioButton rb:
                    sb.AppendLine("[" + Numera(() => rb.IsChecked = true) + "] " + (rb.IsChecked ? "(o)" : "( )") + " " + rb.Content);
                    return;
                case RefreshView rv:
                    sb.AppendLine("[" + Numera(() => rv.IsRefreshing = true) + "] (aggiorna)");
                    break;
                case ItemsView iv2:
                    DisegnaElementi(iv2, sb);
                    return;
            }
            if (e is View v && !(e is Label) && HaTocco(v) && !inRiga)
            {
                var riga = Riga(v);
                if (riga.Length > 0)
                    sb.AppendLine("[" + Numera(() => Tocco(v)) + "] " + riga);
                inRiga = true;
            }
            foreach (var figlio in ((IElementController)e).LogicalChildren.ToList())
                Disegna(figlio, sb, inRiga);
        }

        private void DisegnaElementi(ItemsView iv, StringBuilder sb)
        {
            var cache = _elementi.GetOrCreateValue(iv);
            var selezionabile = iv as SelectableItemsView;
            foreach (var item in (iv.ItemsSource ?? new object[0]).Cast<object>().ToList())
            {
                View vista;
                if (!cache.TryGetValue(item, out vista))
                {
                    var modello = iv.ItemTemplate is DataTemplateSelector sel ? sel.SelectTemplate(item, iv) : iv.ItemTemplate;
                    var contenuto = modello?.CreateContent();
                    vista = contenuto as View ?? (contenuto as ViewCell)?.View ?? new Label { Text = item?.ToString() };
                    vista.BindingContext = item;
                    vista.Parent = iv;
                    cache[item] = vista;
                }
                if (selezionabile != null && selezionabile.SelectionMode != SelectionMode.None && vista.IsVisible)
                {
                    var scelto = Equals(selezionabile.SelectedItem, item);
                    sb.AppendLine("[" + Numera(() => selezionabile.SelectedItem = item) + "] " + (scelto ? "* " : "") + Riga(vista));
                    foreach (var figlio in ((IElementController)vista).LogicalChildren.ToList())
                        Disegna(figlio, sb, true);
                }
                else
                {
                    Disegna(vista, sb, false);
                }
            }
        }

        /// <summary>
        /// The texts of a row on one line, with its colour when it has one.
        /// </summary>
        private static string Riga(Element e)
        {
            var parti = new List<string>();
            Raccogli(e, parti);
            var colore = (e as VisualElement)?.BackgroundColor ?? Color.Default;
            if (parti.Count > 0 && colore != Color.Default && colore.A > 0)
                parti.Add("{" + colore.ToHex() + "}");
            return string.Join(" | ", parti);
        }

        private static void Raccogli(Element e, List<string> parti)
        {
            if (e is VisualElement ve && !ve.IsVisible)
                return;
            switch (e)
            {
                case Label l:
                    var testo = l.FormattedText?.ToString() ?? l.Text;
                    if (!string.IsNullOrWhiteSpace(testo))
                        parti.Add(testo);
                    return;
                case CheckBox cb:
                    parti.Add(cb.IsChecked ? "[x]" : "[ ]");
                    return;
                case Switch sw:
                    parti.Add(sw.IsToggled ? "(SI)" : "(NO)");
                    return;
                case Button _:
                case InputView _:
                case ItemsView _:
                    return;
            }
            foreach (var figlio in ((IElementController)e).LogicalChildren)
                Raccogli(figlio, parti);
        }

        private static string Immagine(ImageSource sorgente)
        {
            return (sorgente as FileImageSource)?.File ?? "immagine";
        }

        #endregion
    }

    /// <summary>
    /// The app's dialogs (Acr.UserDialogs) on this screen.
    /// </summary>
    internal sealed class DialoghiSchermo : IUserDialogs
    {
        private readonly Schermo _schermo;

        public DialoghiSchermo(Schermo schermo)
        {
            _schermo = schermo;
        }

        public void ShowLoading(string title = null)
        {
            // Only raises Messaggio here, unlike the library, which shows a loading dialog until
            // HideLoading.
            _schermo.Avvisa("... " + (title ?? "attendere"));
        }

        /// <summary>
        /// Empty here, since nothing stays on screen, unlike the library, which closes its loading
        /// dialog.
        /// </summary>
        public void HideLoading()
        {
        }

        public Task AlertAsync(string message, string title = null, string okText = null)
        {
            return Chiedi(Schermo.Testo(title, message), Schermo.Scelte(okText ?? "OK"));
        }

        public async Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
        {
            var ok = okText ?? "OK";
            return await Chiedi(Schermo.Testo(title, message), Schermo.Scelte(ok, cancelText ?? "ANNULLA")) == ok;
        }

        /// <summary>
        /// cancelToken is ignored here, so cancelling it leaves the sheet open, unlike the library,
        /// which closes the sheet when the token is cancelled.
        /// </summary>
        public Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons)
        {
            return Chiedi(title, Schermo.Scelte((buttons ?? new string[0]).Concat(new[] { destructive, cancel }).ToArray()));
        }

        public async Task<PromptResult> PromptAsync(string message, string title = null, string okText = null, string cancelText = null, string placeholder = "", InputType inputType = InputType.Default)
        {
            // okText, placeholder and inputType are ignored here, unlike the library, which shows
            // the placeholder and picks the keyboard. An answer equal to the cancel text gives Ok
            // false.
            var testo = await Chiedi(Schermo.Testo(title, message), null, cancelText ?? "ANNULLA");
            return new PromptResult(testo != null, testo);
        }

        private Task<string> Chiedi(string testo, List<string> scelte, string annulla = null)
        {
            var tcs = new TaskCompletionSource<string>();
            _schermo.Apri(testo, scelte, annulla, tcs.SetResult);
            return tcs.Task;
        }
    }
}
