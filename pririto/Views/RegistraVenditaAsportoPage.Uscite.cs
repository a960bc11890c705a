/*
 * Builds the block for one exit: a header bound to "Uscita", a separator line, and a list of rows
 * bound to "Righe", each row built by CreaRigaVendita. The bindings resolve against whatever
 * BindingContext the block inherits, so it can be reused for each exit.
 */
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;

namespace pririto.Views
{
	public partial class RegistraVenditaAsportoPage : ContentPage
    {
        private StackLayout CreaUscitaView()
        {
            var uscita = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0
            };
            // The whole block is hidden while "Uscita" is null or empty.
            uscita.SetBinding(IsVisibleProperty, new Binding("Uscita", converter: new IsNotNullOrEmptyConverter()));

            var intestazione = new Label
            {
                Style = (Style)(Resources.TryGetValue("LabelHeader1", out object stile)
                    ? stile
                    : Application.Current.Resources["LabelHeader1"]),
                FontSize = 20,
                FontAttributes = FontAttributes.Bold,
                HeightRequest = 28
            };
            // For an Uscita of 2, the header reads "2a USCITA".
            intestazione.SetBinding(Label.TextProperty, new Binding("Uscita", stringFormat: "{0}a USCITA"));
            uscita.Children.Add(intestazione);

            uscita.Children.Add(new Xamarin.Forms.Shapes.Line
            {
                HeightRequest = 1,
                BackgroundColor = Color.Black
            });

            var righe = new StackLayout();
            righe.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Righe"));
            // Builds a new row view for each item in "Righe".
            BindableLayout.SetItemTemplate(righe, new DataTemplate(CreaRigaVendita));
            uscita.Children.Add(righe);

            return uscita;
        }
	}
}
