/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML.
 */
namespace pririto.Views
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistraVenditaAsportoPage : ContentPage
    {
        public RegistraVenditaAsportoPage()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            this.InitializeComponent();
        }
    }
}
