/*
 * Builds the visual row for each product in a product list entirely in code rather than XAML.
 * Every row is a three-column grid: an add button, a button showing the product name, and a price
 * label. Both buttons take their commands from the BindingContext of the enclosing CollectionView
 * and pass the row's own product as the parameter. Styles and colours are looked up on the page
 * first and then on the application.
 */
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace pririto.Views
{
    public partial class RegistraVenditaAsportoPage : ContentPage
    {
        private DataTemplate CreaTemplateProdotto()
        {
            // The factory delegate runs once for every row the list creates, so each row gets its
            // own controls.
            return new DataTemplate(CreaRigaProdotto);
        }

        private Grid CreaRigaProdotto()
        {
            var riga = new Grid
            {
                MinimumHeightRequest = 60,
                Padding = new Thickness(0)
            };
            // The first column fits the add button, the name takes the remaining width, and the
            // price gets a fixed 60 units.
            riga.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            riga.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            riga.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });

            var aggiungi = new Button
            {
                WidthRequest = 40,
                HeightRequest = 40,
                Text = "+",
                TextColor = Color.White,
                Margin = new Thickness(5, 0, 0, 0),
                CornerRadius = 6,
                FontSize = 28,
                Padding = new Thickness(-5),
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                BorderWidth = 0,
                BorderColor = Color.LightGray
            };
            // FindAncestor climbs up to the CollectionView so the command comes from the list's
            // context rather than the product item.
            aggiungi.SetBinding(Button.CommandProperty, new Binding("BindingContext.AggiungiProdotto",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(CollectionView))));
            // The path "." passes the whole product bound to this row, not one of its properties.
            aggiungi.SetBinding(Button.CommandParameterProperty, new Binding("."));
            riga.Children.Add(aggiungi);

            var seleziona = new Button();
            Grid.SetColumn(seleziona, 1);
            seleziona.SetBinding(Button.TextProperty, new Binding("Nome"));
            seleziona.Padding = new Thickness(10, 0);
            seleziona.Margin = new Thickness(0);
            seleziona.Style = (Style)TrovaRisorsa("Button3");
            seleziona.SetBinding(Button.CommandProperty, new Binding("BindingContext.SelezionaProdotto",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(CollectionView))));
            seleziona.SetBinding(Button.CommandParameterProperty, new Binding("."));
            seleziona.TextColor = new Color(0.2, 0.2, 0.2);
            seleziona.FontSize = 14;
            riga.Children.Add(seleziona);

            var prezzo = new Label();
            Grid.SetColumn(prezzo, 2);
            // N2 gives two decimals with the current culture's separators, so 3.5 shows as 3.50.
            prezzo.SetBinding(Label.TextProperty, new Binding("PrezzoVenditaIvato", stringFormat: "{0:N2}"));
            prezzo.FontSize = 10;
            prezzo.Style = (Style)TrovaRisorsa("LabelHeader1");
            prezzo.TextColor = Color.Black;
            prezzo.FontAttributes = FontAttributes.Bold;
            prezzo.Padding = new Thickness(0);
            prezzo.Margin = new Thickness(0);
            // The CornerRadius order is top-left, top-right, bottom-left, bottom-right, so only
            // the right-hand corners are rounded.
            prezzo.SetValue(CornerRadiusEffect.CornerRadiusProperty, new CornerRadius(0, 10, 0, 10));
            prezzo.BackgroundColor = (Color)TrovaRisorsa("BackColor2");
            riga.Children.Add(prezzo);

            return riga;
        }

        /// <summary>
        /// If neither the page nor the application defines the key, TryGetValue leaves the value
        /// null and that null is returned.
        /// </summary>
        private object TrovaRisorsa(string chiave)
        {
            if (Resources != null && Resources.TryGetValue(chiave, out var valore))
                return valore;
            Application.Current.Resources.TryGetValue(chiave, out valore);
            return valore;
        }
    }
}
