/*
 * Builds in code the Xamarin.Forms template for one group of sale rows: a bold header with the
 * group number, a thin black line, and a stack of rows bound to Righe. The whole group hides
 * itself when Uscita is null or empty.
 */
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;

namespace pririto.Views
{
    public partial class RegistraVenditaTavoloPage : ContentPage
    {
        private DataTemplate CreaTemplateUscita()
        {
            // The DataTemplate gets a factory method, so each bound item gets its own new views.
            return new DataTemplate(CreaVoceUscita);
        }

        private object CreaVoceUscita()
        {
            var contenitore = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0
            };
            // Hides the whole group when Uscita is null or empty.
            contenitore.SetBinding(VisualElement.IsVisibleProperty, new Binding("Uscita", converter: new IsNotNullOrEmptyConverter()));

            var intestazione = new Label
            {
                Style = TrovaRisorsa("LabelHeader1") as Style,
                FontSize = 20,
                FontAttributes = FontAttributes.Bold,
                HeightRequest = 28
            };
            // For example, Uscita 2 shows as "2a USCITA".
            intestazione.SetBinding(Label.TextProperty, new Binding("Uscita", stringFormat: "{0}a USCITA"));
            contenitore.Children.Add(intestazione);

            var separatore = new Line
            {
                HeightRequest = 1,
                BackgroundColor = Color.Black
            };
            contenitore.Children.Add(separatore);

            var righe = new StackLayout();
            righe.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Righe"));
            // Each item in Righe gets its view from CreaTemplateRigaVendita.
            BindableLayout.SetItemTemplate(righe, new DataTemplate(CreaTemplateRigaVendita));
            contenitore.Children.Add(righe);

            return contenitore;
        }

        /// <summary>
        /// Looks in the page resources first, then the application resources. Returns null if
        /// neither has the key, so the header Style is then null.
        /// </summary>
        private object TrovaRisorsa(string chiave)
        {
            if (Resources != null && Resources.TryGetValue(chiave, out var valore))
                return valore;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(chiave, out valore))
                return valore;
            return null;
        }
    }
}
