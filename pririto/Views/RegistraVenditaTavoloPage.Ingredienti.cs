/*
 * Builds two Xamarin.Forms item templates that show a bound item's Nome as a small label: red with
 * a minus prefix, or green with a plus prefix.
 */
using Xamarin.Forms;

namespace pririto.Views
{
    public partial class RegistraVenditaTavoloPage : ContentPage
    {
        private static DataTemplate CreaTemplateMenoIngrediente()
        {
            // The factory runs once per displayed item, so each item gets its own Label bound to
            // that item's context.
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    TextColor = Color.Red,
                    FontSize = 12
                };
                // A Nome of "Sale" displays as "- Sale".
                label.SetBinding(Label.TextProperty, "Nome", stringFormat: "- {0}");
                return label;
            });
        }

        private static DataTemplate CreaTemplatePiuIngrediente()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    TextColor = Color.Green,
                    FontSize = 12
                };
                // Same binding as the red template, but "Sale" displays as "+ Sale".
                label.SetBinding(Label.TextProperty, "Nome", stringFormat: "+ {0}");
                return label;
            });
        }
    }
}
