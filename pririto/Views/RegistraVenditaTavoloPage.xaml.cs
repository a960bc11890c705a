/*
 * Xamarin.Forms page whose layout is declared in compiled XAML; the code-behind adds no behavior.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace pririto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistraVenditaTavoloPage : ContentPage
    {
        public RegistraVenditaTavoloPage()
        {
            // Builds the XAML-declared controls, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
