/*
 * Builds the sale-line editing page in code, binding each control by property path to the page's
 * binding context. InitializeComponent stacks seven grid rows: header, exit buttons, a scrolling
 * details area, note, action buttons, quantity stepper and confirm. A dimmed backdrop and a menu
 * are laid over all rows. The static helpers each build one repeated control and wire its command,
 * highlight or visibility bindings.
 */
using pririto.Controls;

using Zennebex.Cassa.Domain;


using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;

namespace pririto.Views
{
    public partial class RegistaRigaVenditaPage : ContentPage
    {
        /// <summary>
        /// Child order matters: the backdrop and menu are added after the rows so they draw on top,
        /// and the menu comes after the backdrop so its buttons stay tappable.
        /// </summary>
        private void InitializeComponent()
        {
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = Color.FromHex("#F5F5F5");

            var grigliaPrincipale = new Grid { RowSpacing = 0 };
            grigliaPrincipale.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grigliaPrincipale.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grigliaPrincipale.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grigliaPrincipale.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grigliaPrincipale.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grigliaPrincipale.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grigliaPrincipale.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Intestazione
            var grigliaIntestazione = new Grid();
            grigliaIntestazione.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grigliaIntestazione.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grigliaIntestazione.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var contenitoreIndietro = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start
            };
            contenitoreIndietro.Children.Add(new BackButton());
            Grid.SetColumn(contenitoreIndietro, 0);
            grigliaIntestazione.Children.Add(contenitoreIndietro);

            var nomeProdotto = new Label
            {
                FontSize = 16,
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center
            };
            nomeProdotto.SetBinding(Label.TextProperty, "Prodotto.Nome");
            Grid.SetRow(nomeProdotto, 0);
            Grid.SetColumn(nomeProdotto, 1);
            grigliaIntestazione.Children.Add(nomeProdotto);

            var apriMenu = new Button { Text = "MENU", CornerRadius = 8 };
            apriMenu.SetBinding(Button.CommandProperty, "VisualizzaMenu");
            Grid.SetColumn(apriMenu, 2);
            grigliaIntestazione.Children.Add(apriMenu);

            var intestazione = new Frame
            {
                Padding = new Thickness(10, 4),
                CornerRadius = 8,
                Margin = new Thickness(4),
                BorderColor = Color.FromHex("#E0E0E0"),
                BackgroundColor = Color.FromHex("#607D8B"),
                MinimumHeightRequest = 60,
                Content = grigliaIntestazione
            };
            Grid.SetRow(intestazione, 0);
            grigliaPrincipale.Children.Add(intestazione);

            // Uscite
            var grigliaUscite = new Grid { Padding = new Thickness(2) };
            grigliaUscite.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Parent.Comanda.Tipo", converter: new EnumToBoolConverter(), converterParameter: TipoServizio.Tavolo));
            for (int i = 0; i < 5; i++)
            {
                grigliaUscite.ColumnDefinitions.Add(new ColumnDefinition());
            }
            for (int i = 0; i < 5; i++)
            {
                grigliaUscite.Children.Add(CreaBottoneUscita((i + 1).ToString(), i));
            }
            Grid.SetRow(grigliaUscite, 1);
            grigliaPrincipale.Children.Add(grigliaUscite);

            // Dettagli
            var dettagli = new StackLayout { Padding = new Thickness(0) };

            var grigliaAlTavolo = new Grid();
            grigliaAlTavolo.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grigliaAlTavolo.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var etichettaAlTavolo = new Label
            {
                Text = "GIA' AL TAVOLO",
                FontSize = 20,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.None
            };
            var tapAlTavolo = new TapGestureRecognizer();
            tapAlTavolo.SetBinding(TapGestureRecognizer.CommandProperty, "UsaAlTavolo");
            etichettaAlTavolo.GestureRecognizers.Add(tapAlTavolo);
            var triggerAlTavolo = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("AlTavolo"),
                Value = "true"
            };
            triggerAlTavolo.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
            etichettaAlTavolo.Triggers.Add(triggerAlTavolo);
            grigliaAlTavolo.Children.Add(etichettaAlTavolo);

            var sceltaAlTavolo = new CheckBox();
            sceltaAlTavolo.SetBinding(CheckBox.IsCheckedProperty, "AlTavolo");
            Grid.SetColumn(sceltaAlTavolo, 1);
            grigliaAlTavolo.Children.Add(sceltaAlTavolo);

            var riquadroAlTavolo = new Frame
            {
                HeightRequest = 48,
                BackgroundColor = Color.White,
                BorderColor = Color.FromHex("#9E9E9E"),
                Padding = new Thickness(10, 4),
                Margin = new Thickness(8),
                CornerRadius = 8,
                Content = grigliaAlTavolo
            };
            riquadroAlTavolo.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Parent.Comanda.Tipo", converter: new EqualConverter(), converterParameter: TipoServizio.Tavolo));
            dettagli.Children.Add(riquadroAlTavolo);

            var titoloBicchiere = new Label
            {
                Text = "SELEZIONA BOTTIGLIA O CALICE",
                FontAttributes = FontAttributes.Italic | FontAttributes.Bold,
                TextColor = Color.Black,
                BackgroundColor = Color.White,
                HeightRequest = 48,
                FontSize = 18,
                VerticalTextAlignment = TextAlignment.Center
            };
            titoloBicchiere.SetBinding(VisualElement.IsVisibleProperty, "Prodotto.UsaComeBicchiere");
            dettagli.Children.Add(titoloBicchiere);

            var grigliaBicchiere = new Grid();
            grigliaBicchiere.SetBinding(VisualElement.IsVisibleProperty, "Prodotto.UsaComeBicchiere");
            grigliaBicchiere.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grigliaBicchiere.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grigliaBicchiere.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grigliaBicchiere.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var etichettaBottiglia = new Label
            {
                Text = "BOTTIGLIA",
                HeightRequest = 48,
                VerticalTextAlignment = TextAlignment.Center
            };
            var tapBottiglia = new TapGestureRecognizer { CommandParameter = "bottiglia" };
            tapBottiglia.SetBinding(TapGestureRecognizer.CommandProperty, "UsaComeBicchiere");
            etichettaBottiglia.GestureRecognizers.Add(tapBottiglia);
            grigliaBicchiere.Children.Add(etichettaBottiglia);

            var sceltaBottiglia = new RadioButton();
            sceltaBottiglia.SetBinding(RadioButton.IsCheckedProperty, new Binding("Bicchiere", converter: new InvertedBoolConverter()));
            Grid.SetColumn(sceltaBottiglia, 1);
            grigliaBicchiere.Children.Add(sceltaBottiglia);

            var etichettaCalice = new Label
            {
                Text = "CALICE",
                HeightRequest = 48,
                VerticalTextAlignment = TextAlignment.Center
            };
            var tapCalice = new TapGestureRecognizer { CommandParameter = "bicchiere" };
            tapCalice.SetBinding(TapGestureRecognizer.CommandProperty, "UsaComeBicchiere");
            etichettaCalice.GestureRecognizers.Add(tapCalice);
            Grid.SetRow(etichettaCalice, 1);
            grigliaBicchiere.Children.Add(etichettaCalice);

            var sceltaCalice = new RadioButton();
            sceltaCalice.SetBinding(RadioButton.IsCheckedProperty, "Bicchiere");
            Grid.SetRow(sceltaCalice, 1);
            Grid.SetColumn(sceltaCalice, 1);
            grigliaBicchiere.Children.Add(sceltaCalice);

            dettagli.Children.Add(grigliaBicchiere);

            var titoloImpasto = CreaTitoloSezione("SELEZIONA IMPASTO", "Impasti");
            dettagli.Children.Add(titoloImpasto);

            var elencoImpasti = new StackLayout { Spacing = 2 };
            elencoImpasti.SetBinding(BindableLayout.ItemsSourceProperty, "Impasti");
            elencoImpasti.SetBinding(VisualElement.IsVisibleProperty, new Binding("Impasti", converter: new ListIsNotNullOrEmptyConverter()));
            BindableLayout.SetItemTemplate(elencoImpasti, CreateVoceEvidenziataTemplate());
            dettagli.Children.Add(elencoImpasti);

            var titoloMeno = CreaTitoloSezione("RIMUOVI GLI INGREDIENTI", "Meno");
            dettagli.Children.Add(titoloMeno);

            var elencoMeno = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            elencoMeno.SetBinding(BindableLayout.ItemsSourceProperty, "Meno");
            elencoMeno.SetBinding(VisualElement.IsVisibleProperty, new Binding("Meno", converter: new ListIsNotNullOrEmptyConverter()));
            BindableLayout.SetItemTemplate(elencoMeno, CreateVoceSelezionabileTemplate());
            dettagli.Children.Add(elencoMeno);

            var elencoOpzioni = new StackLayout();
            elencoOpzioni.SetBinding(BindableLayout.ItemsSourceProperty, "Opzioni");
            elencoOpzioni.SetBinding(VisualElement.IsVisibleProperty, new Binding("Opzioni", converter: new ListIsNotNullOrEmptyConverter()));
            BindableLayout.SetItemTemplate(elencoOpzioni, CreateGruppoValoriTemplate());
            dettagli.Children.Add(elencoOpzioni);

            var scorrimento = new ScrollView { Content = dettagli };
            Grid.SetRow(scorrimento, 2);
            grigliaPrincipale.Children.Add(scorrimento);

            // Nota
            var sezioneNota = new StackLayout();
            sezioneNota.SetBinding(VisualElement.IsVisibleProperty, new Binding("Nota", converter: new IsNotNullOrEmptyConverter()));
            sezioneNota.Children.Add(new Label
            {
                Text = "NOTA PRODOTTO",
                FontAttributes = FontAttributes.Italic | FontAttributes.Bold,
                FontSize = 18
            });
            var testoNota = new Label();
            testoNota.SetBinding(Label.TextProperty, "Nota");
            sezioneNota.Children.Add(testoNota);
            Grid.SetRow(sezioneNota, 3);
            grigliaPrincipale.Children.Add(sezioneNota);

            // Azioni
            var azioni = new StackLayout { Orientation = StackOrientation.Horizontal };
            var aggiungiNota = new Button
            {
                Text = "aggiungi nota",
                CornerRadius = 8,
                Margin = new Thickness(10),
                BackgroundColor = Color.FromHex("#E0E0E0"),
                TextColor = Color.Black
            };
            aggiungiNota.SetBinding(Button.CommandProperty, "AggiungiNota");
            azioni.Children.Add(aggiungiNota);

            var aggiungiIngredienti = new Button
            {
                Text = "aggiungi ingredienti",
                CornerRadius = 8,
                Margin = new Thickness(10),
                BackgroundColor = Color.FromHex("#263238"),
                TextColor = Color.White
            };
            aggiungiIngredienti.SetBinding(Button.CommandProperty, "AggiungiIngrediente");
            azioni.Children.Add(aggiungiIngredienti);
            Grid.SetRow(azioni, 4);
            grigliaPrincipale.Children.Add(azioni);

            // Quantita
            var grigliaQuantita = new Grid { HorizontalOptions = LayoutOptions.Center };
            grigliaQuantita.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            grigliaQuantita.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grigliaQuantita.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });

            var diminuisci = CreaBottoneQuantita("-", "DiminuisciQuantita");
            Grid.SetRow(diminuisci, 0);
            Grid.SetColumn(diminuisci, 0);
            grigliaQuantita.Children.Add(diminuisci);

            var quantita = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                FontSize = 48,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(12)
            };
            quantita.SetBinding(Label.TextProperty, "Quantita");
            Grid.SetRow(quantita, 0);
            Grid.SetColumn(quantita, 1);
            grigliaQuantita.Children.Add(quantita);

            var aumenta = CreaBottoneQuantita("+", "AumentaQuantita");
            Grid.SetRow(aumenta, 0);
            Grid.SetColumn(aumenta, 2);
            grigliaQuantita.Children.Add(aumenta);

            var riquadroQuantita = new Frame
            {
                Padding = new Thickness(10, 0),
                BorderColor = Color.FromHex("#E0E0E0"),
                Margin = new Thickness(10),
                HasShadow = false,
                CornerRadius = 8,
                Content = grigliaQuantita
            };
            Grid.SetRow(riquadroQuantita, 5);
            grigliaPrincipale.Children.Add(riquadroQuantita);

            // Conferma
            var conferma = new Button
            {
                Text = "conferma",
                Margin = new Thickness(10),
                CornerRadius = 10,
                FontAttributes = FontAttributes.Bold
            };
            conferma.SetBinding(Button.CommandProperty, "Conferma");
            Grid.SetRow(conferma, 6);
            grigliaPrincipale.Children.Add(conferma);

            // Sfondo del menu
            var sfondoMenu = new Grid
            {
                BackgroundColor = Color.Black,
                Opacity = 0.5
            };
            sfondoMenu.SetBinding(VisualElement.IsVisibleProperty, "MostraMenu");
            var tapMenu = new TapGestureRecognizer();
            tapMenu.SetBinding(TapGestureRecognizer.CommandProperty, "VisualizzaMenu");
            sfondoMenu.GestureRecognizers.Add(tapMenu);
            Grid.SetRow(sfondoMenu, 0);
            Grid.SetRowSpan(sfondoMenu, 7);
            grigliaPrincipale.Children.Add(sfondoMenu);

            // Menu
            var menu = new StackLayout
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(10),
                Margin = new Thickness(20),
                VerticalOptions = LayoutOptions.Center
            };
            menu.SetBinding(VisualElement.IsVisibleProperty, "MostraMenu");
            menu.Children.Add(CreaVoceMenu("BABY", "UsaComeBaby", "Baby"));
            menu.Children.Add(CreaVoceMenu("MEZZA PORZIONE", "ModificaMezzaPorzione", "MezzaPorzione"));
            Grid.SetRowSpan(menu, 7);
            grigliaPrincipale.Children.Add(menu);

            Content = grigliaPrincipale;
        }

        /// <summary>
        /// For index 0 the button shows "1", sends "1" as its command parameter and sits in column
        /// 0.
        /// </summary>
        private static Button CreaBottoneUscita(string uscita, int colonna)
        {
            var bottone = new Button
            {
                Text = uscita,
                CommandParameter = uscita,
                CornerRadius = 4,
                Margin = new Thickness(2)
            };
            bottone.SetBinding(Button.CommandProperty, "CambiaUscita");
            Grid.SetColumn(bottone, colonna);

            // Turns the button green with white text while the bound Uscita equals this button's
            // own label, marking the current exit.
            var trigger = new DataTrigger(typeof(Button))
            {
                Binding = new Binding("Uscita"),
                Value = uscita
            };
            trigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Green });
            trigger.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Color.White });
            bottone.Triggers.Add(trigger);
            return bottone;
        }

        /// <summary>
        /// One entry of the menu: the button runs the command, the check mark beside it shows the
        /// property that the command turns on and off.
        /// </summary>
        private static Grid CreaVoceMenu(string testo, string comando, string proprieta)
        {
            var voce = new Grid();
            voce.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            voce.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var bottone = new Button { Text = testo, CornerRadius = 8 };
            bottone.SetBinding(Button.CommandProperty, comando);
            voce.Children.Add(bottone);

            var scelta = new CheckBox();
            scelta.SetBinding(CheckBox.IsCheckedProperty, proprieta);
            Grid.SetColumn(scelta, 1);
            voce.Children.Add(scelta);
            return voce;
        }

        /// <summary>
        /// Uses the same list path and converter as the list it heads, so the title and its list
        /// appear and disappear together.
        /// </summary>
        private static Label CreaTitoloSezione(string testo, string elenco)
        {
            var titolo = new Label
            {
                Text = testo,
                HeightRequest = 32,
                Style = (Style)Application.Current.Resources["LabelHeader1"],
                FontAttributes = FontAttributes.Italic | FontAttributes.Bold,
                FontSize = 18
            };
            titolo.SetBinding(VisualElement.IsVisibleProperty, new Binding(elenco, converter: new ListIsNotNullOrEmptyConverter()));
            return titolo;
        }

        /// <summary>
        /// Transparent, borderless button with negative padding so the large sign fills its 50-unit
        /// column.
        /// </summary>
        private static Button CreaBottoneQuantita(string testo, string comando)
        {
            var bottone = new Button
            {
                Text = testo,
                CornerRadius = 0,
                FontSize = 40,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                BorderWidth = 0,
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(-5),
                TextColor = Color.FromHex("#333333")
            };
            bottone.SetBinding(Button.CommandProperty, comando);
            return bottone;
        }
    }
}
