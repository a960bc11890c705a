/*
 * Builds two label templates for ingredients on a sale line: removed ones in red with a leading
 * minus, added ones in green with a leading plus, both showing the ingredient's Nome.
 */
using Zennebex.Cassa.Domain;
using Xamarin.Forms;

namespace pririto.Views
{
    public partial class RegistraVenditaAsportoPage : ContentPage
    {
        private static DataTemplate CreaTemplateMenoIngrediente()
        {
            // The factory lambda runs once per displayed item, so each row gets its own Label.
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    TextColor = Color.Red,
                    FontSize = 12
                };
                // The format turns a Nome of "Cipolla" into "- Cipolla".
                label.SetBinding(Label.TextProperty, new Binding(nameof(IngredienteRigaVendita.Nome), stringFormat: "- {0}"));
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
                // Same binding as the minus template, so "Cipolla" shows as "+ Cipolla".
                label.SetBinding(Label.TextProperty, new Binding(nameof(IngredienteRigaVendita.Nome), stringFormat: "+ {0}"));
                return label;
            });
        }
    }
}
