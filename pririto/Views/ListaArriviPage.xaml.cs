/*
 * Xamarin.Forms page whose layout comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace pririto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListaArriviPage : ContentPage
    {

        public ListaArriviPage()
        {
            // Builds the XAML-defined controls; they are unavailable until this runs.
            InitializeComponent();
        }
    }
}
