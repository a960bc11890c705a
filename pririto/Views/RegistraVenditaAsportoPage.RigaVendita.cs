/*
 * Builds in code the view for one sale line of a takeaway sale. It has a header row with quantity,
 * name and a delete button, followed by labels and nested lists that show only when the bound line
 * holds the matching data. Every control binds to the line item set as its binding context. The
 * edit and delete commands instead come from the binding context of the nearest enclosing
 * CollectionView, so the view is meant to serve as a CollectionView item template whose context
 * exposes Modifica and Elimina.
 */
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;

namespace pririto.Views
{
    public partial class RegistraVenditaAsportoPage : ContentPage
    {
        private View CreaRigaVendita()
        {
            var griglia = new Grid { Padding = new Thickness(10, 0) };
            var cornice = new Frame
            {
                CornerRadius = 0,
                HasShadow = false,
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent
            };
            var contenuto = new StackLayout();

            // Header columns: quantity sizes to its text, the name takes the remaining width, and
            // the delete button gets a fixed 60 units.
            var intestazione = new Grid();
            intestazione.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            intestazione.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            intestazione.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });

            var quantita = new Label
            {
                FontSize = 18,
                FontAttributes = FontAttributes.Bold,
                Padding = new Thickness(10, 0)
            };
            quantita.SetBinding(Label.TextProperty, "Quantita");
            intestazione.Children.Add(quantita);

            var nome = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = 18,
                TextColor = Color.Black
            };
            Grid.SetColumn(nome, 1);
            nome.SetBinding(Label.TextProperty, "Nome");
            // Tapping the name runs Modifica on the ancestor CollectionView's context, and the "."
            // binding passes the tapped line itself as the command parameter.
            var tocco = new TapGestureRecognizer();
            tocco.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.Modifica",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(CollectionView))));
            tocco.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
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
            // Same ancestor lookup as the name tap, so Elimina receives the line whose button was
            // pressed.
            elimina.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.Elimina",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(CollectionView))));
            elimina.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
            intestazione.Children.Add(elimina);

            contenuto.Children.Add(intestazione);

            // These flag labels have fixed text and only their visibility follows the line's
            // boolean properties.
            var baby = new Label { Text = "(BABY)" };
            baby.SetBinding(VisualElement.IsVisibleProperty, "Baby");
            contenuto.Children.Add(baby);

            var calice = new Label { Text = "(CALICE)" };
            calice.SetBinding(VisualElement.IsVisibleProperty, "Bicchiere");
            contenuto.Children.Add(calice);

            var alTavolo = new Label { Text = "GIA' AL TAVOLO" };
            alTavolo.SetBinding(VisualElement.IsVisibleProperty, "AlTavolo");
            contenuto.Children.Add(alTavolo);

            var titoloNota = new Label { Text = "NOTA" };
            // The title and the note text use the same converter on Nota, so both show or hide
            // together, hidden when the note is null or an empty string.
            titoloNota.SetBinding(VisualElement.IsVisibleProperty, new Binding("Nota", converter: new IsNotNullOrEmptyConverter()));
            contenuto.Children.Add(titoloNota);

            var nota = new Label();
            nota.SetBinding(Label.TextProperty, "Nota");
            nota.SetBinding(VisualElement.IsVisibleProperty, new Binding("Nota", converter: new IsNotNullOrEmptyConverter()));
            contenuto.Children.Add(nota);

            var impasto = new Label();
            // For example, an Impasto whose Nome is "Integrale" displays "IMPASTO Integrale".
            // Visibility is bound to the Impasto object itself, not to its name.
            impasto.SetBinding(Label.TextProperty, new Binding("Impasto.Nome", stringFormat: "IMPASTO {0}"));
            impasto.SetBinding(VisualElement.IsVisibleProperty, new Binding("Impasto", converter: new IsNotNullOrEmptyConverter()));
            contenuto.Children.Add(impasto);

            // Removed and added ingredients render through BindableLayout, which creates one
            // template view per item with no scrolling; an empty collection adds nothing.
            var menoIngrediente = new StackLayout();
            menoIngrediente.SetBinding(BindableLayout.ItemsSourceProperty, "MenoIngrediente");
            BindableLayout.SetItemTemplate(menoIngrediente, CreaTemplateMenoIngrediente());
            contenuto.Children.Add(menoIngrediente);

            var piuIngrediente = new StackLayout();
            piuIngrediente.SetBinding(BindableLayout.ItemsSourceProperty, "PiuIngrediente");
            BindableLayout.SetItemTemplate(piuIngrediente, CreaTemplatePiuIngrediente());
            contenuto.Children.Add(piuIngrediente);

            var opzione = new StackLayout();
            opzione.SetBinding(BindableLayout.ItemsSourceProperty, "Opzione");
            // The options list reuses the static item template of the table sale page.
            BindableLayout.SetItemTemplate(opzione, RegistraVenditaTavoloPage.CreaTemplateOpzioneRigaVendita());
            contenuto.Children.Add(opzione);

            // A one-unit-high line with a light gray background acts as a divider below each sale
            // line.
            var separatore = new Xamarin.Forms.Shapes.Line
            {
                HeightRequest = 1,
                BackgroundColor = Color.LightGray
            };
            contenuto.Children.Add(separatore);

            // The content goes inside the frame and the frame inside the padded grid; the returned
            // grid is the template's root view.
            cornice.Content = contenuto;
            griglia.Children.Add(cornice);
            return griglia;
        }
    }
}
