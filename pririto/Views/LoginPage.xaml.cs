/*
 * Code-behind for a Xamarin.Forms content page whose XAML layout is compiled ahead of time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace pririto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            // Builds the XAML-defined controls, so it must run before any named element is used.
            InitializeComponent();
        }
    }
}
