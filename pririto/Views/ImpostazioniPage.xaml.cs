/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using pririto.ViewModel;

namespace pririto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImpostazioniPage : ContentPage
    {
        public ImpostazioniPage()
        {
            // Creates the controls declared in XAML, which are unavailable before this call.
            InitializeComponent();
        }
    }
}
