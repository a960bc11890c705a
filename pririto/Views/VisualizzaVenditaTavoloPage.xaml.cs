/*
 * Code-behind for a Xamarin.Forms page; its XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace pririto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisualizzaVenditaTavoloPage : ContentPage
    {
        public VisualizzaVenditaTavoloPage()
        {
            // Builds the controls declared in the page's XAML, which stay unset until this runs.
            InitializeComponent();
        }
    }
}
