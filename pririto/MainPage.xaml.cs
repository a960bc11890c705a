/*
 * Defines the main page, whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using pririto.ViewModel;

namespace pririto
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            // Builds the controls declared in the page's XAML, so it must run first.
            InitializeComponent();
        }
    }
}
