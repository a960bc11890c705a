/*
 * Builds, in code, the view for one sale row: a header with quantity, name and delete button, then
 * flag labels, note, dough name and three nested lists, ending with a gray separator. Every value
 * comes from bindings against the row item set as BindingContext, so the method itself reads no
 * data. Taps on the name and on the delete button run commands taken from the BindingContext of
 * the nearest ancestor CollectionView, with the row item as parameter. The ingredient and option
 * lists get their item layout from three other template builders.
 */
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;

namespace pririto.Views
{
    public partial class RegistraVenditaTavoloPage : ContentPage
    {
        private View CreaTemplateRigaVendita()
        {
            // The outer grid only adds 10 units of horizontal padding around the frame.
            var grigliaRiga = new Grid { Padding = new Thickness(10, 0) };

            // Zero radius, no shadow, no padding and a transparent background, so the frame draws
            // no visible border of its own.
            var cornice = new Frame
            {
                CornerRadius = 0,
                HasShadow = false,
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent
            };

            var contenitore = new StackLayout();

            // Header columns: quantity sized to its text, name taking the remaining width, and the
            // delete button in a fixed 60-unit column.
            var intestazione = new Grid();
            intestazione.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            intestazione.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            intestazione.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });

            var quantita = new Label
            {
                FontSize = 18,
                FontAttributes = FontAttributes.Bold,
                Padding = new Thickness(10, 0)
            };
            quantita.SetBinding(Label.TextProperty, "Quantita");
            // Quantity gets no Grid.SetColumn call, so it sits in column 0.
            intestazione.Children.Add(quantita);

            var nome = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = 18,
                TextColor = Color.Black
            };
            Grid.SetColumn(nome, 1);
            nome.SetBinding(Label.TextProperty, "Nome");
            var tocco = new TapGestureRecognizer();
            // The command is looked up on the BindingContext of the enclosing CollectionView
            // rather than on the row item; without such an ancestor the binding finds no source
            // and the command stays unset.
            tocco.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.Modifica",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(CollectionView))));
            // "." binds the whole row item, so the command receives the item itself rather than
            // one of its properties.
            tocco.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            nome.GestureRecognizers.Add(tocco);
            intestazione.Children.Add(nome);

            var elimina = new ImageButton
            {
                Source = "delete.png",
                HeightRequest = 24,
                WidthRequest = 24,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(elimina, 2);
            // This uses the same ancestor lookup as the name tap, here reading Elimina.
            elimina.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.Elimina",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(CollectionView))));
            elimina.SetBinding(ImageButton.CommandParameterProperty, ".");
            intestazione.Children.Add(elimina);

            contenitore.Children.Add(intestazione);

            // The three flag labels have fixed text and show only while their bound boolean is
            // true.
            var baby = new Label { Text = "(BABY)" };
            baby.SetBinding(VisualElement.IsVisibleProperty, "Baby");
            contenitore.Children.Add(baby);

            var calice = new Label { Text = "(CALICE)" };
            calice.SetBinding(VisualElement.IsVisibleProperty, "Bicchiere");
            contenitore.Children.Add(calice);

            var alTavolo = new Label { Text = "GIA' AL TAVOLO" };
            alTavolo.SetBinding(VisualElement.IsVisibleProperty, "AlTavolo");
            contenitore.Children.Add(alTavolo);

            var etichettaNota = new Label { Text = "NOTA" };
            // The caption and the note text use the same converter, so both appear together only
            // when Nota is neither null nor empty.
            etichettaNota.SetBinding(VisualElement.IsVisibleProperty, new Binding("Nota", converter: new IsNotNullOrEmptyConverter()));
            contenitore.Children.Add(etichettaNota);

            var nota = new Label();
            nota.SetBinding(Label.TextProperty, "Nota");
            nota.SetBinding(VisualElement.IsVisibleProperty, new Binding("Nota", converter: new IsNotNullOrEmptyConverter()));
            contenitore.Children.Add(nota);

            var impasto = new Label();
            // For a dough named "Integrale" this shows "IMPASTO Integrale". Visibility is tested
            // on Impasto itself, so a dough with an empty name still shows "IMPASTO ".
            impasto.SetBinding(Label.TextProperty, new Binding("Impasto.Nome", stringFormat: "IMPASTO {0}"));
            impasto.SetBinding(VisualElement.IsVisibleProperty, new Binding("Impasto", converter: new IsNotNullOrEmptyConverter()));
            contenitore.Children.Add(impasto);

            var menoIngredienti = new StackLayout();
            // BindableLayout creates one child per item of the bound collection; a null or empty
            // collection yields no children.
            menoIngredienti.SetBinding(BindableLayout.ItemsSourceProperty, "MenoIngrediente");
            BindableLayout.SetItemTemplate(menoIngredienti, CreaTemplateMenoIngrediente());
            contenitore.Children.Add(menoIngredienti);

            var piuIngredienti = new StackLayout();
            piuIngredienti.SetBinding(BindableLayout.ItemsSourceProperty, "PiuIngrediente");
            BindableLayout.SetItemTemplate(piuIngredienti, CreaTemplatePiuIngrediente());
            contenitore.Children.Add(piuIngredienti);

            var opzioni = new StackLayout();
            opzioni.SetBinding(BindableLayout.ItemsSourceProperty, "Opzione");
            BindableLayout.SetItemTemplate(opzioni, CreaTemplateOpzioneRigaVendita());
            contenitore.Children.Add(opzioni);

            // No endpoints or stroke are set, so the visible gray comes from the background
            // filling a strip 1 unit high.
            var separatore = new Line
            {
                HeightRequest = 1,
                BackgroundColor = Color.LightGray
            };
            contenitore.Children.Add(separatore);

            // The nesting is grid, then frame, then stack, and the grid is returned as the
            // template root.
            cornice.Content = contenitore;
            grigliaRiga.Children.Add(cornice);
            return grigliaRiga;
        }
    }
}
