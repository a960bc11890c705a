/*
 * Supplies two DataTemplate factories that draw each category as a white 48-high label bound to
 * its name; one variant adds a one-unit separator line at the bottom.
 */
using Zennebex.Cassa.Domain;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;

namespace pririto.Views
{
    public partial class RegistraVenditaAsportoPage : ContentPage
    {
        private DataTemplate CreaTemplateCategoriaConSeparatore()
        {
            // Runs once for each cell it creates, so every item gets its own new views.
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    TextColor = Color.White,
                    HeightRequest = 48,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 12
                };
                // The item's binding context must expose Nome.
                label.SetBinding(Label.TextProperty, nameof(Categoria.Nome));

                var separatore = new Line
                {
                    VerticalOptions = LayoutOptions.End,
                    HeightRequest = 1,
                    BackgroundColor = Color.FromRgb(120, 144, 156)
                };

                // With no row or column definitions both children share one cell, so End pins the
                // separator over the label's bottom edge.
                var grid = new Grid();
                grid.Children.Add(label);
                grid.Children.Add(separatore);
                return grid;
            });
        }

        private DataTemplate CreaTemplateCategoria()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    TextColor = Color.White,
                    HeightRequest = 48,
                    FontSize = 12,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                // No vertical alignment is set here, so the text sits at the top, unlike the
                // variant with the separator.
                label.SetBinding(Label.TextProperty, nameof(Categoria.Nome));

                var grid = new Grid();
                grid.Children.Add(label);
                return grid;
            });
        }
    }
}
