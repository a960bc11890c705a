/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time rather than parsed at
 * runtime.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace pririto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompletaVenditaTavoloPage : ContentPage
    {
        public CompletaVenditaTavoloPage()
        {
            // Builds the controls declared in the paired XAML, so it must run before any named
            // element is accessed.
            InitializeComponent();
        }
    }
}
