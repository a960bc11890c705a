/*
 * Code-behind for a Xamarin.Forms page whose layout is compiled from XAML and which adds no
 * behavior of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace pririto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AggiungiIngredientePage : ContentPage
    {

        public AggiungiIngredientePage()
        {
            // Builds the controls declared in XAML, so it must run before any code touches named
            // elements.
            InitializeComponent();
        }
    }
}
