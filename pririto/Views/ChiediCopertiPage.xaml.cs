/*
 * Code-behind for a Xamarin.Forms page with compiled XAML; its constructor only builds the
 * XAML-declared layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace pririto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChiediCopertiPage : ContentPage
    {
        public ChiediCopertiPage()
        {
            InitializeComponent();
        }
    }
}
