/*
 * Builds a Xamarin.Forms template that shows an OpzioneRigaVendita as its Opzione text in bold
 * above its Valore text in italics.
 */
using Zennebex.Cassa.Domain;
using Xamarin.Forms;

namespace pririto.Views {

    public partial class RegistraVenditaTavoloPage : ContentPage {

        internal static DataTemplate CreaTemplateOpzioneRigaVendita() {
            // The factory lambda runs for each item shown, so every item gets its own labels,
            // bound by property name to that item's binding context.
            return new DataTemplate(() => {
                var stackLayout = new StackLayout();

                var labelOpzione = new Label();
                labelOpzione.SetBinding(Label.TextProperty, nameof(OpzioneRigaVendita.Opzione));
                labelOpzione.FontAttributes = FontAttributes.Bold;
                stackLayout.Children.Add(labelOpzione);

                var labelValore = new Label();
                labelValore.SetBinding(Label.TextProperty, nameof(OpzioneRigaVendita.Valore));
                labelValore.FontAttributes = FontAttributes.Italic;
                stackLayout.Children.Add(labelValore);

                return stackLayout;
            });
        }
    }
}
