/*
 * Code-behind for a Xamarin.Forms page built from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace pririto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FunzioniExtraPage : ContentPage
    {
        public FunzioniExtraPage()
        {
            // Creates the controls declared in XAML, so code that uses them must come after.
            InitializeComponent();
        }
    }
}
