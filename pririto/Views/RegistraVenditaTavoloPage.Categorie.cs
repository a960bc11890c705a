/*
 * Builds two item templates for category lists on this page, each a grid holding a white label
 * bound to the category's Nome; one adds a thin grey divider along the bottom edge.
 */
using Zennebex.Cassa.Domain;
using Xamarin.Forms;

namespace pririto.Views
{
    public partial class RegistraVenditaTavoloPage : ContentPage
    {
        private static DataTemplate CreaTemplateCategoriaConSeparatore()
        {
            // The lambda runs each time the template creates content, so every item gets its own
            // grid and label.
            return new DataTemplate(() =>
            {
                var grid = new Grid();

                var nome = new Label
                {
                    TextColor = Color.White,
                    HeightRequest = 48,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 12
                };
                // The binding path resolves against each item's BindingContext, so items need a
                // Nome property.
                nome.SetBinding(Label.TextProperty, nameof(Categoria.Nome));
                grid.Children.Add(nome);

                // Both children share the grid's single cell, so End alignment with height 1 puts
                // the line over the label's bottom edge.
                var separatore = new Xamarin.Forms.Shapes.Line
                {
                    VerticalOptions = LayoutOptions.End,
                    HeightRequest = 1,
                    BackgroundColor = Color.FromHex("#78909C")
                };
                grid.Children.Add(separatore);

                return grid;
            });
        }

        private static DataTemplate CreaTemplateCategoria()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();

                // No vertical alignment is set here, so the text keeps the label's default
                // vertical position.
                var nome = new Label
                {
                    TextColor = Color.White,
                    HeightRequest = 48,
                    FontSize = 12,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                nome.SetBinding(Label.TextProperty, nameof(Categoria.Nome));
                grid.Children.Add(nome);

                return grid;
            });
        }
    }
}
