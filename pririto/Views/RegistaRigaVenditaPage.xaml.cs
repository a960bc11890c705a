/*
 * Page whose XAML is compiled at build time; it builds its controls on construction and clears the
 * app-wide App.IsBusy flag whenever it leaves the screen.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace pririto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistaRigaVenditaPage : ContentPage
    {
        public RegistaRigaVenditaPage()
        {
            InitializeComponent();
        }

        protected override void OnDisappearing()
        {
            // Resetting here means a busy state set while this page was shown does not outlive it.
            App.IsBusy = false;
            base.OnDisappearing();
        }
    }
}
