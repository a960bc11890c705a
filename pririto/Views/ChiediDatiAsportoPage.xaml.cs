/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace pririto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChiediDatiAsportoPage : ContentPage
    {
        public ChiediDatiAsportoPage()
        {
            // Builds the XAML-declared content; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
