/*
 * Xamarin.Forms page whose content comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace pririto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListaAsportoPage : ContentPage
    {
        public ListaAsportoPage()
        {
            // Loads the XAML-declared controls into this page.
            InitializeComponent();
        }
    }
}
