/*
 * Xamarin.Forms page whose XAML layout is compiled at build time and loaded by its constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace pririto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChiediOrarioAsportoPage : ContentPage
    {
        public ChiediOrarioAsportoPage()
        {
            // Builds the XAML-declared view; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
