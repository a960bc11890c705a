/*
 * Builds, in code, the view for one product row of a CollectionView: a "+" button, a name button
 * and a price label in a three-column grid. Each row's binding context is its product item, so
 * both buttons reach their commands on the enclosing CollectionView's binding context through a
 * FindAncestor relative binding, and pass the item itself as the parameter.
 */
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace pririto.Views
{
    public partial class RegistraVenditaTavoloPage : ContentPage
    {
        /// <summary>
        /// Returns a new grid on each call, so every row gets its own controls.
        /// </summary>
        Grid CreaRigaProdotto()
        {
            var grid = new Grid
            {
                MinimumHeightRequest = 60,
                Padding = new Thickness(0)
            };
            // Auto fits the 40-wide button plus its 5 left margin, Star gives the name all
            // remaining width, and the price keeps a fixed 60.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });

            var aggiungiButton = new Button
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
            // A plain path would resolve against the product item, so the command is looked up on
            // the ancestor CollectionView's binding context.
            aggiungiButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.AggiungiProdotto",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(CollectionView))));
            // "." binds the whole product item, not one of its properties.
            aggiungiButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            grid.Children.Add(aggiungiButton);

            var nomeButton = new Button
            {
                Padding = new Thickness(10, 0),
                Margin = new Thickness(0),
                Style = (Style)TrovaRisorsa("Button3")
            };
            Grid.SetColumn(nomeButton, 1);
            nomeButton.SetBinding(Button.TextProperty, new Binding("Nome"));
            nomeButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.SelezionaProdotto",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(CollectionView))));
            nomeButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            nomeButton.TextColor = new Color(0.2, 0.2, 0.2, 1);
            nomeButton.FontSize = 14;
            grid.Children.Add(nomeButton);

            var prezzoLabel = new Label();
            Grid.SetColumn(prezzoLabel, 2);
            // N2 shows two decimals in the current culture, e.g. 3.5 becomes "3.50", or "3,50"
            // under an Italian culture.
            prezzoLabel.SetBinding(Label.TextProperty, new Binding("PrezzoVenditaIvato", stringFormat: "{0:N2}"));
            prezzoLabel.FontSize = 10;
            prezzoLabel.Style = (Style)TrovaRisorsa("LabelHeader1");
            prezzoLabel.TextColor = Color.Black;
            prezzoLabel.FontAttributes = FontAttributes.Bold;
            prezzoLabel.Padding = new Thickness(0);
            prezzoLabel.Margin = new Thickness(0);
            // The CornerRadius order is top-left, top-right, bottom-left, bottom-right, so only
            // the two right-hand corners are rounded.
            prezzoLabel.SetValue(CornerRadiusEffect.CornerRadiusProperty, new CornerRadius(0, 10, 0, 10));
            prezzoLabel.BackgroundColor = (Color)TrovaRisorsa("BackColor2");
            grid.Children.Add(prezzoLabel);

            return grid;
        }
    }
}
